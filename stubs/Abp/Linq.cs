// Stand-in for ABP's Volo.Abp.Linq.IAsyncQueryableExecuter, handing on to EF Core's async operators.
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.EntityFrameworkCore;
using Volo.Abp.DependencyInjection;

namespace Volo.Abp.Linq;

public interface IAsyncQueryableExecuter
{
    Task<List<T>> ToListAsync<T>(IQueryable<T> queryable);

    Task<T?> FirstOrDefaultAsync<T>(IQueryable<T> queryable);
}

public class EfCoreAsyncQueryableExecuter : IAsyncQueryableExecuter, ITransientDependency
{
    public Task<List<T>> ToListAsync<T>(IQueryable<T> queryable) => EntityFrameworkQueryableExtensions.ToListAsync(queryable);

    public Task<T?> FirstOrDefaultAsync<T>(IQueryable<T> queryable) => EntityFrameworkQueryableExtensions.FirstOrDefaultAsync(queryable)!;
}
