/*
 * Marker type that gives the FM localization resource its name; it holds no members.
 */
using Volo.Abp.Localization;

namespace Zaltavan.FM.Localization;

[LocalizationResourceName("FM")]
public class FMResource
{
}
