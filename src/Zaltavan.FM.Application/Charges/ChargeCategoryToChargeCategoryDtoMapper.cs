/*
 * Turns a charge category entity into its read DTO, either as a new DTO or by filling one the
 * caller supplies.
 */
using Riok.Mapperly.Abstractions;
using Volo.Abp.Mapperly;
using Zaltavan.FM.Charges;

namespace Zaltavan.FM;

[Mapper]
public partial class ChargeCategoryToChargeCategoryDtoMapper : MapperBase<ChargeCategory, ChargeCategoryDto>
{
    /// <summary>
    /// The DTO's Translations, ConcurrencyStamp and ExtraProperties are not taken from the entity.
    /// A new DTO keeps the initial values its type gives them.
    /// </summary>
    [MapperIgnoreTarget(nameof(ChargeCategoryDto.Translations))]
    [MapperIgnoreTarget(nameof(ChargeCategoryDto.ConcurrencyStamp))]
    [MapperIgnoreTarget(nameof(ChargeCategoryDto.ExtraProperties))]
    public override partial ChargeCategoryDto Map(ChargeCategory source);

    /// <summary>
    /// When filling an existing DTO, these three members keep whatever they already held.
    /// </summary>
    [MapperIgnoreTarget(nameof(ChargeCategoryDto.Translations))]
    [MapperIgnoreTarget(nameof(ChargeCategoryDto.ConcurrencyStamp))]
    [MapperIgnoreTarget(nameof(ChargeCategoryDto.ExtraProperties))]
    public override partial void Map(ChargeCategory source, ChargeCategoryDto destination);
}
