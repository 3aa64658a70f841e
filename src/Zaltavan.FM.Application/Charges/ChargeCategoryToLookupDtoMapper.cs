/*
 * Turns a ChargeCategory into a LookupDto keyed by a nullable Guid; Mapperly generates both
 * partial methods at build time.
 */
using Riok.Mapperly.Abstractions;
using Volo.Abp.Mapperly;
using Zaltavan.FM.Shared;
using System;
using Zaltavan.FM.Charges;
namespace Zaltavan.FM;
[Mapper]
public partial class ChargeCategoryToLookupDtoMapper : MapperBase<ChargeCategory, LookupDto<Guid?>>
{
    /// <summary>
    /// Name feeds DisplayName; other members pair up by matching names.
    /// </summary>
    [MapProperty(nameof(ChargeCategory.Name), nameof(LookupDto<Guid?>.DisplayName))]
    public override partial LookupDto<Guid?> Map(ChargeCategory source);
    /// <summary>
    /// Same rule, written into an existing destination.
    /// </summary>
    [MapProperty(nameof(ChargeCategory.Name), nameof(LookupDto<Guid?>.DisplayName))]
    public override partial void Map(ChargeCategory source, LookupDto<Guid?> destination);
}
