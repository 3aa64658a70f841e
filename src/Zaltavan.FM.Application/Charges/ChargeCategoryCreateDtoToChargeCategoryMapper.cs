/*
 * Builds a charge category entity from a create DTO, either as a new object or by copying onto one
 * passed in. Mapperly supplies both partial method bodies.
 */
using Riok.Mapperly.Abstractions;
using Volo.Abp.Mapperly;
using Zaltavan.FM.Charges;

namespace Zaltavan.FM;

[Mapper]
public partial class ChargeCategoryCreateDtoToChargeCategoryMapper : MapperBase<ChargeCategoryCreateDto, ChargeCategory>
{
    /// <summary>
    /// Translations on the DTO is left out, so the entity gets none of it from this mapping.
    /// </summary>
    [MapperIgnoreSource(nameof(ChargeCategoryCreateDto.Translations))]
    public override partial ChargeCategory Map(ChargeCategoryCreateDto source);

    /// <summary>
    /// Must carry the same ignore as the overload above, or the two paths would differ.
    /// </summary>
    [MapperIgnoreSource(nameof(ChargeCategoryCreateDto.Translations))]
    public override partial void Map(ChargeCategoryCreateDto source, ChargeCategory destination);
}
