/*
 * Startup module whose DependsOn makes AddApplication also register the application and EF Core
 * modules.
 */
using Volo.Abp.Modularity;
using Zaltavan.FM.EntityFrameworkCore;

namespace Zaltavan.FM;

[DependsOn(
    typeof(FMApplicationModule),
    typeof(FMEntityFrameworkCoreModule)
)]
public class FMHttpApiHostModule : AbpModule
{
}
