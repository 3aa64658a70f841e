/*
 * Applies an update DTO to a charge category entity, either producing a new entity or overwriting
 * members of an existing one.
 */
using Riok.Mapperly.Abstractions;
using Volo.Abp.Mapperly;
using Zaltavan.FM.Charges;

namespace Zaltavan.FM;

[Mapper]
public partial class ChargeCategoryUpdateDtoToChargeCategoryMapper : MapperBase<ChargeCategoryUpdateDto, ChargeCategory>
{
    /// <summary>
    /// ConcurrencyStamp is skipped, so the client's stamp is never written over the entity's here.
    /// Translations is not copied either.
    /// </summary>
    [MapperIgnoreSource(nameof(ChargeCategoryUpdateDto.Translations))]
    [MapperIgnoreSource(nameof(ChargeCategoryUpdateDto.ConcurrencyStamp))]
    public override partial ChargeCategory Map(ChargeCategoryUpdateDto source);

    /// <summary>
    /// Keep the ignores matched with the overload above so both update paths copy the same members.
    /// </summary>
    [MapperIgnoreSource(nameof(ChargeCategoryUpdateDto.Translations))]
    [MapperIgnoreSource(nameof(ChargeCategoryUpdateDto.ConcurrencyStamp))]
    public override partial void Map(ChargeCategoryUpdateDto source, ChargeCategory destination);
}
