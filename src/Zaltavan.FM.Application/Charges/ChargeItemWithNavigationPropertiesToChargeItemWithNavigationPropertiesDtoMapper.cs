/*
 * Converts a charge item bundled with its related records into the matching DTO through code that
 * Mapperly generates at compile time. The class-level MapExtraProperties attribute from ABP also
 * carries the extra-property data across. Both overloads go through the same generated mapping
 * logic; one returns a new DTO and the other fills a DTO the caller supplies.
 */
using Riok.Mapperly.Abstractions;
using Zaltavan.FM.Charges;
using Volo.Abp.Mapperly;

namespace Zaltavan.FM;

[Mapper]
[MapExtraProperties]
public partial class ChargeItemWithNavigationPropertiesToChargeItemWithNavigationPropertiesDtoMapper : MapperBase<ChargeItemWithNavigationProperties, ChargeItemWithNavigationPropertiesDto>
{
    /// <summary>
    /// Each attribute binds one navigation member, such as Payer or Verifier, to the DTO member of
    /// the same name. Where the two member types differ, Mapperly converts them with a mapping it
    /// generates or finds.
    /// </summary>
    [MapProperty(nameof(ChargeItemWithNavigationProperties.ChargeItem), nameof(ChargeItemWithNavigationPropertiesDto.ChargeItem))]
    [MapProperty(nameof(ChargeItemWithNavigationProperties.PaymentMethod), nameof(ChargeItemWithNavigationPropertiesDto.PaymentMethod))]
    [MapProperty(nameof(ChargeItemWithNavigationProperties.ChargeCategory), nameof(ChargeItemWithNavigationPropertiesDto.ChargeCategory))]
    [MapProperty(nameof(ChargeItemWithNavigationProperties.Payer), nameof(ChargeItemWithNavigationPropertiesDto.Payer))]
    [MapProperty(nameof(ChargeItemWithNavigationProperties.Payee), nameof(ChargeItemWithNavigationPropertiesDto.Payee))]
    [MapProperty(nameof(ChargeItemWithNavigationProperties.OperatorUser), nameof(ChargeItemWithNavigationPropertiesDto.OperatorUser))]
    [MapProperty(nameof(ChargeItemWithNavigationProperties.Verifier), nameof(ChargeItemWithNavigationPropertiesDto.Verifier))]
    [MapProperty(nameof(ChargeItemWithNavigationProperties.Cashier), nameof(ChargeItemWithNavigationPropertiesDto.Cashier))]
    [MapProperty(nameof(ChargeItemWithNavigationProperties.Clerk), nameof(ChargeItemWithNavigationPropertiesDto.Clerk))]
    [MapProperty(nameof(ChargeItemWithNavigationProperties.AccountingSupervisor), nameof(ChargeItemWithNavigationPropertiesDto.AccountingSupervisor))]
    [MapProperty(nameof(ChargeItemWithNavigationProperties.Creator), nameof(ChargeItemWithNavigationPropertiesDto.Creator))]
    [MapProperty(nameof(ChargeItemWithNavigationProperties.Modifier), nameof(ChargeItemWithNavigationPropertiesDto.Modifier))]
    public override partial ChargeItemWithNavigationPropertiesDto Map(ChargeItemWithNavigationProperties source);

    /// <summary>
    /// Writes the same members into a DTO the caller supplies. It has no MapProperty attributes, so
    /// members are matched by name alone.
    /// </summary>
    public override partial void Map(ChargeItemWithNavigationProperties source, ChargeItemWithNavigationPropertiesDto destination);
}
