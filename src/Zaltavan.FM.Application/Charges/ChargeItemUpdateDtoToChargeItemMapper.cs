/*
 * Applies an update DTO to a charge item entity, either producing a new entity or overwriting
 * members of an existing one.
 */
using Riok.Mapperly.Abstractions;
using Volo.Abp.Mapperly;
using Zaltavan.FM.Charges;

namespace Zaltavan.FM;

[Mapper]
public partial class ChargeItemUpdateDtoToChargeItemMapper : MapperBase<ChargeItemUpdateDto, ChargeItem>
{
    /// <summary>
    /// Neither InitAmount nor ConcurrencyStamp is copied, so the entity's own stamp is not replaced
    /// by the client's value.
    /// </summary>
    [MapperIgnoreSource(nameof(ChargeItemUpdateDto.InitAmount))]
    [MapperIgnoreSource(nameof(ChargeItemUpdateDto.ConcurrencyStamp))]
    public override partial ChargeItem Map(ChargeItemUpdateDto source);

    /// <summary>
    /// Keep the same two ignores here so in-place updates match new-object mapping.
    /// </summary>
    [MapperIgnoreSource(nameof(ChargeItemUpdateDto.InitAmount))]
    [MapperIgnoreSource(nameof(ChargeItemUpdateDto.ConcurrencyStamp))]
    public override partial void Map(ChargeItemUpdateDto source, ChargeItem destination);
}
