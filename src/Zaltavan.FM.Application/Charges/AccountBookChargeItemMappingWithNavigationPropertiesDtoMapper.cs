/*
 * Maps the AccountBookChargeItemMappingWithNavigationProperties aggregate to its DTO with
 * Mapperly. Nested members are converted by matching names, while two DTO-only members are left
 * unset.
 */
using Riok.Mapperly.Abstractions;
using Volo.Abp.Mapperly;
using Volo.Abp.Identity;
using Zaltavan.FM.Shared;
using Zaltavan.FM.Accounts;
using Zaltavan.FM.Charges;

namespace Zaltavan.FM;

[Mapper]
public partial class AccountBookChargeItemMappingWithNavigationPropertiesToDtoMapper : MapperBase<AccountBookChargeItemMappingWithNavigationProperties, AccountBookChargeItemMappingWithNavigationPropertiesDto>
{
    /// <summary>
    /// __RowCount and __Index are not read from the source. On a new DTO they keep their defaults,
    /// and in the in-place overload they keep their existing values.
    /// </summary>
    [MapperIgnoreTarget(nameof(AccountBookChargeItemMappingWithNavigationPropertiesDto.__RowCount))]
    [MapperIgnoreTarget(nameof(AccountBookChargeItemMappingWithNavigationPropertiesDto.__Index))]
    public override partial AccountBookChargeItemMappingWithNavigationPropertiesDto Map(AccountBookChargeItemMappingWithNavigationProperties source);

    [MapperIgnoreTarget(nameof(AccountBookChargeItemMappingWithNavigationPropertiesDto.__RowCount))]
    [MapperIgnoreTarget(nameof(AccountBookChargeItemMappingWithNavigationPropertiesDto.__Index))]
    public override partial void Map(AccountBookChargeItemMappingWithNavigationProperties source, AccountBookChargeItemMappingWithNavigationPropertiesDto destination);
}
