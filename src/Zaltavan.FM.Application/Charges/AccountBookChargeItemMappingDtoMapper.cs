/*
 * Declares three Mapperly mappers for AccountBookChargeItemMapping. Two take the create and update
 * DTOs into the entity, and one takes the entity back into its DTO. The inbound mappers skip the
 * key, the concurrency stamp, the audit fields and the extra properties, so only business data
 * from a DTO reaches the entity. The outbound mapper copies whatever members Mapperly can match by
 * name.
 */
using Riok.Mapperly.Abstractions;
using Volo.Abp.Mapperly;
using Zaltavan.FM.Charges;

namespace Zaltavan.FM;

[Mapper]
public partial class AccountBookChargeItemMappingCreateDtoToMapper : MapperBase<AccountBookChargeItemMappingCreateDto, AccountBookChargeItemMapping>
{
    /// <summary>
    /// When a new entity is built, the ignored members are not assigned from the DTO and keep
    /// whatever the entity's construction gives them. Listing them also keeps Mapperly from
    /// reporting them as unmapped.
    /// </summary>
    [MapperIgnoreTarget(nameof(AccountBookChargeItemMapping.Id))]
    [MapperIgnoreTarget(nameof(AccountBookChargeItemMapping.ConcurrencyStamp))]
    [MapperIgnoreTarget(nameof(AccountBookChargeItemMapping.CreationTime))]
    [MapperIgnoreTarget(nameof(AccountBookChargeItemMapping.CreatorId))]
    [MapperIgnoreTarget(nameof(AccountBookChargeItemMapping.LastModificationTime))]
    [MapperIgnoreTarget(nameof(AccountBookChargeItemMapping.LastModifierId))]
    [MapperIgnoreTarget(nameof(AccountBookChargeItemMapping.ExtraProperties))]
    public override partial AccountBookChargeItemMapping Map(AccountBookChargeItemMappingCreateDto source);

    /// <summary>
    /// This in-place overload leaves the ignored members of an existing entity at their current
    /// values. An Id, stamp or audit trail already on the entity is therefore not overwritten by
    /// the create DTO.
    /// </summary>
    [MapperIgnoreTarget(nameof(AccountBookChargeItemMapping.Id))]
    [MapperIgnoreTarget(nameof(AccountBookChargeItemMapping.ConcurrencyStamp))]
    [MapperIgnoreTarget(nameof(AccountBookChargeItemMapping.CreationTime))]
    [MapperIgnoreTarget(nameof(AccountBookChargeItemMapping.CreatorId))]
    [MapperIgnoreTarget(nameof(AccountBookChargeItemMapping.LastModificationTime))]
    [MapperIgnoreTarget(nameof(AccountBookChargeItemMapping.LastModifierId))]
    [MapperIgnoreTarget(nameof(AccountBookChargeItemMapping.ExtraProperties))]
    public override partial void Map(AccountBookChargeItemMappingCreateDto source, AccountBookChargeItemMapping destination);
}

[Mapper]
public partial class AccountBookChargeItemMappingUpdateDtoToMapper : MapperBase<AccountBookChargeItemMappingUpdateDto, AccountBookChargeItemMapping>
{
    /// <summary>
    /// Uses the same ignore list as the create mapper, so the entity's identity and audit fields
    /// stay out of reach of the update DTO as well.
    /// </summary>
    [MapperIgnoreTarget(nameof(AccountBookChargeItemMapping.Id))]
    [MapperIgnoreTarget(nameof(AccountBookChargeItemMapping.ConcurrencyStamp))]
    [MapperIgnoreTarget(nameof(AccountBookChargeItemMapping.CreationTime))]
    [MapperIgnoreTarget(nameof(AccountBookChargeItemMapping.CreatorId))]
    [MapperIgnoreTarget(nameof(AccountBookChargeItemMapping.LastModificationTime))]
    [MapperIgnoreTarget(nameof(AccountBookChargeItemMapping.LastModifierId))]
    [MapperIgnoreTarget(nameof(AccountBookChargeItemMapping.ExtraProperties))]
    public override partial AccountBookChargeItemMapping Map(AccountBookChargeItemMappingUpdateDto source);

    /// <summary>
    /// Copies the DTO's matching values onto an existing entity. The ignored members, such as Id
    /// and ConcurrencyStamp, remain as they were before the call.
    /// </summary>
    [MapperIgnoreTarget(nameof(AccountBookChargeItemMapping.Id))]
    [MapperIgnoreTarget(nameof(AccountBookChargeItemMapping.ConcurrencyStamp))]
    [MapperIgnoreTarget(nameof(AccountBookChargeItemMapping.CreationTime))]
    [MapperIgnoreTarget(nameof(AccountBookChargeItemMapping.CreatorId))]
    [MapperIgnoreTarget(nameof(AccountBookChargeItemMapping.LastModificationTime))]
    [MapperIgnoreTarget(nameof(AccountBookChargeItemMapping.LastModifierId))]
    [MapperIgnoreTarget(nameof(AccountBookChargeItemMapping.ExtraProperties))]
    public override partial void Map(AccountBookChargeItemMappingUpdateDto source, AccountBookChargeItemMapping destination);
}

[Mapper]
public partial class AccountBookChargeItemMappingToDtoMapper : MapperBase<AccountBookChargeItemMapping, AccountBookChargeItemMappingDto>
{
    /// <summary>
    /// Has no ignores here, so any entity member with a same-named DTO member is copied, including
    /// audit fields if the DTO declares them.
    /// </summary>
    public override partial AccountBookChargeItemMappingDto Map(AccountBookChargeItemMapping source);
    public override partial void Map(AccountBookChargeItemMapping source, AccountBookChargeItemMappingDto destination);
}
