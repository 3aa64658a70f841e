/*
 * Wraps one mapping with its account book and charge item. Both related objects are nullable.
 */
using Zaltavan.FM.Accounts;

namespace Zaltavan.FM.Charges;

public class AccountBookChargeItemMappingWithNavigationProperties
{
    public AccountBookChargeItemMapping AccountBookChargeItemMapping { get; set; } = null!;
    public AccountBook? AccountBook { get; set; }
    public ChargeItem? ChargeItem { get; set; }
}
