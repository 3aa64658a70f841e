/*
 * ABP module for the shared domain layer that sets FMResource as the default localization
 * resource.
 */
using Microsoft.Extensions.DependencyInjection;
using Volo.Abp.Localization;
using Volo.Abp.Modularity;
using Zaltavan.FM.Localization;

namespace Zaltavan.FM;

public class FMDomainSharedModule : AbpModule
{
    public override void ConfigureServices(ServiceConfigurationContext context)
    {
        // Text looked up without naming a resource then resolves against FMResource.
        context.Services.Configure<AbpLocalizationOptions>(options => options.DefaultResourceType = typeof(FMResource));
    }
}
