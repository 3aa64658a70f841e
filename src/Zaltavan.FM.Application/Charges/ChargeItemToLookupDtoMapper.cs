/*
 * Turns a ChargeItem into a Guid-keyed LookupDto, copying Name into DisplayName, and Mapperly
 * supplies the bodies of both Map methods.
 */
using System;
using Riok.Mapperly.Abstractions;
using Volo.Abp.Mapperly;
using Zaltavan.FM.Shared;
using Zaltavan.FM.Charges;

namespace Zaltavan.FM;

[Mapper]
public partial class ChargeItemToLookupDtoMapper : MapperBase<ChargeItem, LookupDto<Guid>>
{
    [MapProperty(nameof(ChargeItem.Name), nameof(LookupDto<Guid>.DisplayName))]
    public override partial LookupDto<Guid> Map(ChargeItem source);

    /// <summary>
    /// Writes into an existing destination, so without its own attribute DisplayName would not
    /// receive Name here.
    /// </summary>
    [MapProperty(nameof(ChargeItem.Name), nameof(LookupDto<Guid>.DisplayName))]
    public override partial void Map(ChargeItem source, LookupDto<Guid> destination);
}
