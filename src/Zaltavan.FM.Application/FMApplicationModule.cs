/*
 * Declares the application-layer ABP module. The DependsOn lists make ABP load the domain and
 * contracts modules, the framework application modules and the EasyAbp file management module
 * before this one. ConfigureServices registers Mapperly as the object mapping provider used by
 * ObjectMapper in the app services.
 */
using Microsoft.Extensions.DependencyInjection;
using Zaltavan.FM.Accounts;
using Zaltavan.FM.Shared;
using Volo.Abp.Account;
using Volo.Abp.Gdpr;
using Volo.Abp.AuditLogging;
using Volo.Abp.FeatureManagement;
using Volo.Abp.Identity;
using Volo.Abp.LanguageManagement;
using Volo.Abp.Modularity;
using Volo.Abp.OpenIddict;
using Volo.Abp.PermissionManagement;
using Volo.Abp.SettingManagement;
using Volo.CmsKit;
using Volo.Abp.TextTemplateManagement;
using Volo.Saas.Host;
using EasyAbp.FileManagement;
using Microsoft.Extensions.DependencyInjection.Extensions;

namespace Zaltavan.FM;

/// <summary>
/// ABP orders modules by these dependencies, so each listed module is configured before this
/// module's ConfigureServices runs.
/// </summary>
[DependsOn(
    typeof(FMDomainModule),
    typeof(FMApplicationContractsModule),
    typeof(AbpPermissionManagementApplicationModule),
    typeof(AbpFeatureManagementApplicationModule),
    typeof(AbpIdentityApplicationModule),
    typeof(AbpAccountPublicApplicationModule),
    typeof(AbpAccountAdminApplicationModule),
    typeof(SaasHostApplicationModule),
    typeof(AbpAuditLoggingApplicationModule),
    typeof(TextTemplateManagementApplicationModule),
    typeof(AbpOpenIddictProApplicationModule),
    typeof(LanguageManagementApplicationModule),
    typeof(AbpGdprApplicationModule),
    typeof(AbpSettingManagementApplicationModule),
    typeof(CmsKitProApplicationModule)
)]
[DependsOn(typeof(FileManagementApplicationModule))]
public class FMApplicationModule : AbpModule
{
    public override void ConfigureServices(ServiceConfigurationContext context)
    {
        // This registration lets ObjectMapper.Map calls reach [Mapper] classes such as the account
        // book relation mapper.
        context.Services.AddMapperlyObjectMapper();
    }
}
