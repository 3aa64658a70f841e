/*
 * Joins a book-to-charge-item link with its account book, charge item, charge category and payment
 * method, and the user records for each role on the charge.
 */
using Volo.Abp.Identity;
using Zaltavan.FM.Accounts;
using Zaltavan.FM.Payments;

namespace Zaltavan.FM.Charges;

public class AccountBookChargeItemMappingWithNavigationPropertiesDto
{
    /// <summary>
    /// The mapping itself is declared non-null; every joined record after it may be null.
    /// </summary>
    public AccountBookChargeItemMappingDto AccountBookChargeItemMapping { get; set; } = null!;
    public AccountBookDto? AccountBook { get; set; }
    public ChargeItemDto? ChargeItem { get; set; }
    public ChargeCategoryDto? ChargeCategory { get; set; }
    public PaymentMethodDto? PaymentMethod { get; set; }
    public IdentityUserDto? Payer { get; set; }
    public IdentityUserDto? Payee { get; set; }
    public IdentityUserDto? OperatorUser { get; set; }
    public IdentityUserDto? Verifier { get; set; }
    public IdentityUserDto? Cashier { get; set; }
    public IdentityUserDto? Clerk { get; set; }
    public IdentityUserDto? AccountingSupervisor { get; set; }
    public int __RowCount { get; set; }
    public int __Index { get; set; }
}
