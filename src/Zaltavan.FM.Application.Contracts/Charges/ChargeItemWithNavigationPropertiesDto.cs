/*
 * Joins a charge item with its payment method, category, the user records for each role and for
 * its creator and modifier, and the account books it is linked to.
 */
using System.Collections.Generic;
using Volo.Abp.Identity;
using Zaltavan.FM.Accounts;
using Zaltavan.FM.Payments;

namespace Zaltavan.FM.Charges;

public class ChargeItemWithNavigationPropertiesDto
{
    /// <summary>
    /// The charge item is declared non-null; each joined record may be null.
    /// </summary>
    public ChargeItemDto ChargeItem { get; set; } = null!;
    public PaymentMethodDto? PaymentMethod { get; set; }
    public ChargeCategoryDto? ChargeCategory { get; set; }
    public IdentityUserDto? Payer { get; set; }
    public IdentityUserDto? Payee { get; set; }
    public IdentityUserDto? OperatorUser { get; set; }
    public IdentityUserDto? Verifier { get; set; }
    public IdentityUserDto? Cashier { get; set; }
    public IdentityUserDto? Clerk { get; set; }
    public IdentityUserDto? AccountingSupervisor { get; set; }
    public IdentityUserDto? Creator { get; set; }
    public IdentityUserDto? Modifier { get; set; }
    /// <summary>
    /// Starts as an empty list rather than null.
    /// </summary>
    public List<AccountBookDto> AccountBooks { get; set; } = new();
}
