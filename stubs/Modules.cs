// Stand-ins for the ABP, ABP commercial and EasyAbp modules that FMApplicationModule depends on; nothing of them is called, so they are empty.
using Volo.Abp.Modularity;

namespace Volo.Abp.PermissionManagement
{
    public class AbpPermissionManagementApplicationModule : AbpModule
    {
    }
}

namespace Volo.Abp.FeatureManagement
{
    public class AbpFeatureManagementApplicationModule : AbpModule
    {
    }
}

namespace Volo.Abp.Identity
{
    public class AbpIdentityApplicationModule : AbpModule
    {
    }
}

namespace Volo.Abp.Account
{
    public class AbpAccountPublicApplicationModule : AbpModule
    {
    }

    public class AbpAccountAdminApplicationModule : AbpModule
    {
    }
}

namespace Volo.Saas.Host
{
    public class SaasHostApplicationModule : AbpModule
    {
    }
}

namespace Volo.Abp.AuditLogging
{
    public class AbpAuditLoggingApplicationModule : AbpModule
    {
    }
}

namespace Volo.Abp.TextTemplateManagement
{
    public class TextTemplateManagementApplicationModule : AbpModule
    {
    }
}

namespace Volo.Abp.OpenIddict
{
    public class AbpOpenIddictProApplicationModule : AbpModule
    {
    }
}

namespace Volo.Abp.LanguageManagement
{
    public class LanguageManagementApplicationModule : AbpModule
    {
    }
}

namespace Volo.Abp.Gdpr
{
    public class AbpGdprApplicationModule : AbpModule
    {
    }
}

namespace Volo.Abp.SettingManagement
{
    public class AbpSettingManagementApplicationModule : AbpModule
    {
    }
}

namespace Volo.CmsKit
{
    public class CmsKitProApplicationModule : AbpModule
    {
    }
}

namespace EasyAbp.FileManagement
{
    public class FileManagementApplicationModule : AbpModule
    {
    }
}
