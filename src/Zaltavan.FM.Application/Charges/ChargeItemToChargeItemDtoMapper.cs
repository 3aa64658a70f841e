/*
 * Turns a charge item entity into its DTO through code that Mapperly generates, matching members
 * by name. The void overload fills an existing DTO.
 */
using Riok.Mapperly.Abstractions;
using Volo.Abp.Mapperly;

namespace Zaltavan.FM;

[Mapper]
public partial class ChargeItemToChargeItemDtoMapper : MapperBase<Charges.ChargeItem, Charges.ChargeItemDto>
{
    public override partial Charges.ChargeItemDto Map(Charges.ChargeItem source);

    public override partial void Map(Charges.ChargeItem source, Charges.ChargeItemDto destination);
}
