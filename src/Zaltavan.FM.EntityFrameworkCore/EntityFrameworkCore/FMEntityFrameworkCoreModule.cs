/*
 * ABP module that registers FMDbContext with the SQLite provider, using the "Default" connection
 * string. It loads after the FM domain module it depends on.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Volo.Abp.Modularity;

namespace Zaltavan.FM.EntityFrameworkCore;

[DependsOn(typeof(FMDomainModule))]
public class FMEntityFrameworkCoreModule : AbpModule
{
    public override void ConfigureServices(ServiceConfigurationContext context)
    {
        context.Services.AddAbpDbContext<FMDbContext>(options =>
            options.UseSqlite(context.Configuration.GetConnectionString("Default")));
    }
}
