/*
 * Wraps one ChargeItem with its payment method, its category, the users behind its id fields, and
 * its creator and modifier. Every related object is nullable, so consumers must handle any of them
 * being absent.
 */
using Volo.Abp.Identity;
using Zaltavan.FM.Payments;

namespace Zaltavan.FM.Charges;

public class ChargeItemWithNavigationProperties
{
    public ChargeItem ChargeItem { get; set; } = null!;
    public PaymentMethod? PaymentMethod { get; set; }
    public ChargeCategory? ChargeCategory { get; set; }
    public IdentityUser? Payer { get; set; }
    public IdentityUser? Payee { get; set; }
    public IdentityUser? OperatorUser { get; set; }
    public IdentityUser? Verifier { get; set; }
    public IdentityUser? Cashier { get; set; }
    public IdentityUser? Clerk { get; set; }
    public IdentityUser? AccountingSupervisor { get; set; }
    public IdentityUser? Creator { get; set; }
    public IdentityUser? Modifier { get; set; }
}
