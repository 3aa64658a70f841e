/*
 * Defines Mapperly mappers that turn the FiscalYear create and update DTOs into the FiscalYear
 * entity and turn the entity back into FiscalYearDto. Both inbound mappers share one ignore list
 * covering the key, the concurrency stamp, the creation and modification audit fields and
 * ExtraProperties. As a result, a DTO can only change the fiscal year's own data.
 */
using Volo.Abp.Domain.Entities;
using Volo.Abp.Mapperly;
using Riok.Mapperly.Abstractions;
using Zaltavan.FM.FiscalYears;

namespace Zaltavan.FM;

[Mapper]
public partial class FiscalYearCreateDtoToFiscalYearMapper : MapperBase<FiscalYearCreateDto, FiscalYear>
{
    /// <summary>
    /// The returned entity takes nothing from the DTO for the ignored members, which hold whatever
    /// the entity's construction assigns.
    /// </summary>
    [MapperIgnoreTarget(nameof(FiscalYear.Id))]
    [MapperIgnoreTarget(nameof(FiscalYear.ConcurrencyStamp))]
    [MapperIgnoreTarget(nameof(FiscalYear.CreationTime))]
    [MapperIgnoreTarget(nameof(FiscalYear.CreatorId))]
    [MapperIgnoreTarget(nameof(FiscalYear.LastModificationTime))]
    [MapperIgnoreTarget(nameof(FiscalYear.LastModifierId))]
    [MapperIgnoreTarget(nameof(FiscalYear.ExtraProperties))]
    public override partial FiscalYear Map(FiscalYearCreateDto source);

    /// <summary>
    /// Overwrites the matching members of the given entity in place and leaves its ignored members
    /// untouched.
    /// </summary>
    [MapperIgnoreTarget(nameof(FiscalYear.Id))]
    [MapperIgnoreTarget(nameof(FiscalYear.ConcurrencyStamp))]
    [MapperIgnoreTarget(nameof(FiscalYear.CreationTime))]
    [MapperIgnoreTarget(nameof(FiscalYear.CreatorId))]
    [MapperIgnoreTarget(nameof(FiscalYear.LastModificationTime))]
    [MapperIgnoreTarget(nameof(FiscalYear.LastModifierId))]
    [MapperIgnoreTarget(nameof(FiscalYear.ExtraProperties))]
    public override partial void Map(FiscalYearCreateDto source, FiscalYear destination);
}

[Mapper]
public partial class FiscalYearUpdateDtoToFiscalYearMapper : MapperBase<FiscalYearUpdateDto, FiscalYear>
{
    [MapperIgnoreTarget(nameof(FiscalYear.Id))]
    [MapperIgnoreTarget(nameof(FiscalYear.ConcurrencyStamp))]
    [MapperIgnoreTarget(nameof(FiscalYear.CreationTime))]
    [MapperIgnoreTarget(nameof(FiscalYear.CreatorId))]
    [MapperIgnoreTarget(nameof(FiscalYear.LastModificationTime))]
    [MapperIgnoreTarget(nameof(FiscalYear.LastModifierId))]
    [MapperIgnoreTarget(nameof(FiscalYear.ExtraProperties))]
    public override partial FiscalYear Map(FiscalYearUpdateDto source);

    /// <summary>
    /// Because Id and ConcurrencyStamp are kept out of this copy, the loaded entity's identity and
    /// stamp survive the update instead of being replaced by DTO data.
    /// </summary>
    [MapperIgnoreTarget(nameof(FiscalYear.Id))]
    [MapperIgnoreTarget(nameof(FiscalYear.ConcurrencyStamp))]
    [MapperIgnoreTarget(nameof(FiscalYear.CreationTime))]
    [MapperIgnoreTarget(nameof(FiscalYear.CreatorId))]
    [MapperIgnoreTarget(nameof(FiscalYear.LastModificationTime))]
    [MapperIgnoreTarget(nameof(FiscalYear.LastModifierId))]
    [MapperIgnoreTarget(nameof(FiscalYear.ExtraProperties))]
    public override partial void Map(FiscalYearUpdateDto source, FiscalYear destination);
}

[Mapper]
public partial class FiscalYearToFiscalYearDtoMapper : MapperBase<FiscalYear, FiscalYearDto>
{
    /// <summary>
    /// The outbound direction needs no ignores, and DTO members are filled from same-named entity
    /// members.
    /// </summary>
    public override partial FiscalYearDto Map(FiscalYear source);

    public override partial void Map(FiscalYear source, FiscalYearDto destination);
}
