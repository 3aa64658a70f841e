using Zaltavan.FM.Localization;
using Volo.Abp.Application.Services;

namespace Zaltavan.FM;

/* Inherit your application services from this class.
 */
public abstract class FMAppService : ApplicationService
{
    protected FMAppService()
    {
        LocalizationResource = typeof(FMResource);
    }
}
