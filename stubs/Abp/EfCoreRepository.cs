// Stand-in for ABP's EF Core repositories (Volo.Abp.Domain.Repositories.EntityFrameworkCore); with no unit-of-work interceptor every write is saved at once.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;
using Microsoft.EntityFrameworkCore;
using Volo.Abp.DependencyInjection;
using Volo.Abp.Domain.Entities;
using Volo.Abp.Uow;

namespace Volo.Abp.Domain.Repositories.EntityFrameworkCore;

public class EfCoreRepository<TEntity, TKey> : IRepository<TEntity, TKey>, ITransientDependency
    where TEntity : class, IEntity<TKey>
{
    protected DbContext DbContext { get; }

    public EfCoreRepository(DbContext dbContext)
    {
        DbContext = dbContext;
    }

    public virtual Task<IQueryable<TEntity>> GetQueryableAsync()
    {
        return Task.FromResult<IQueryable<TEntity>>(DbContext.Set<TEntity>());
    }

    public virtual async Task<TEntity> GetAsync(TKey id)
    {
        return await DbContext.Set<TEntity>().FindAsync(id) ?? throw new EntityNotFoundException(typeof(TEntity), id);
    }

    public virtual Task<TEntity?> FirstOrDefaultAsync(Expression<Func<TEntity, bool>> predicate)
    {
        return DbContext.Set<TEntity>().FirstOrDefaultAsync(predicate);
    }

    public virtual async Task<TEntity> InsertAsync(TEntity entity, bool autoSave = false)
    {
        DbContext.Add(entity);
        await DbContext.SaveChangesAsync();
        return entity;
    }

    public virtual async Task InsertManyAsync(IEnumerable<TEntity> entities, bool autoSave = false)
    {
        DbContext.AddRange(entities);
        await DbContext.SaveChangesAsync();
    }

    public virtual async Task<TEntity> UpdateAsync(TEntity entity, bool autoSave = false)
    {
        DbContext.Update(entity);
        await DbContext.SaveChangesAsync();
        return entity;
    }

    public virtual async Task DeleteAsync(TKey id, bool autoSave = false)
    {
        var entity = await DbContext.Set<TEntity>().FindAsync(id);
        if (entity != null)
        {
            await DeleteAsync(entity, autoSave);
        }
    }

    public virtual async Task DeleteAsync(TEntity entity, bool autoSave = false)
    {
        DbContext.Remove(entity);
        await DbContext.SaveChangesAsync();
    }

    public virtual async Task DeleteManyAsync(IEnumerable<TEntity> entities, bool autoSave = false)
    {
        DbContext.RemoveRange(entities);
        await DbContext.SaveChangesAsync();
    }
}

public class EfCoreRepository<TDbContext, TEntity, TKey> : EfCoreRepository<TEntity, TKey>
    where TDbContext : DbContext
    where TEntity : class, IEntity<TKey>
{
    public EfCoreRepository(TDbContext dbContext)
        : base(dbContext)
    {
    }

    protected Task<TDbContext> GetDbContextAsync()
    {
        return Task.FromResult((TDbContext)DbContext);
    }

    protected Task<DbSet<TEntity>> GetDbSetAsync()
    {
        return Task.FromResult(DbContext.Set<TEntity>());
    }
}

public class EfCoreUnitOfWork : IUnitOfWork
{
    private readonly DbContext _dbContext;

    public EfCoreUnitOfWork(DbContext dbContext)
    {
        _dbContext = dbContext;
    }

    public Task SaveChangesAsync()
    {
        return _dbContext.SaveChangesAsync();
    }
}
