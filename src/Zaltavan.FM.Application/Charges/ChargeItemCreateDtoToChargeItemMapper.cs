/*
 * Builds a charge item entity from a create DTO, either as a new object or by copying onto an
 * existing one.
 */
using Riok.Mapperly.Abstractions;
using Volo.Abp.Mapperly;
using Zaltavan.FM.Charges;

namespace Zaltavan.FM;

[Mapper]
public partial class ChargeItemCreateDtoToChargeItemMapper : MapperBase<ChargeItemCreateDto, ChargeItem>
{
    /// <summary>
    /// InitAmount is not copied, so this mapping sets no entity member from it.
    /// </summary>
    [MapperIgnoreSource(nameof(ChargeItemCreateDto.InitAmount))]
    public override partial ChargeItem Map(ChargeItemCreateDto source);

    /// <summary>
    /// Keep the same ignore as the overload above.
    /// </summary>
    [MapperIgnoreSource(nameof(ChargeItemCreateDto.InitAmount))]
    public override partial void Map(ChargeItemCreateDto source, ChargeItem destination);
}
