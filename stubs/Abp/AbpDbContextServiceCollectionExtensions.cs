// Stand-in for ABP's AddAbpDbContext: the DbContext, the generic repository over it and the unit of work that saves it.
using System;
using Microsoft.EntityFrameworkCore;
using Volo.Abp.Domain.Repositories;
using Volo.Abp.Domain.Repositories.EntityFrameworkCore;
using Volo.Abp.Uow;

namespace Microsoft.Extensions.DependencyInjection;

public static class AbpDbContextServiceCollectionExtensions
{
    public static IServiceCollection AddAbpDbContext<TDbContext>(this IServiceCollection services, Action<DbContextOptionsBuilder> optionsAction)
        where TDbContext : DbContext
    {
        services.AddDbContext<TDbContext>(optionsAction);
        services.AddScoped<DbContext>(serviceProvider => serviceProvider.GetRequiredService<TDbContext>());
        services.AddTransient(typeof(IRepository<,>), typeof(EfCoreRepository<,>));
        services.AddTransient<IUnitOfWork, EfCoreUnitOfWork>();
        return services;
    }
}
