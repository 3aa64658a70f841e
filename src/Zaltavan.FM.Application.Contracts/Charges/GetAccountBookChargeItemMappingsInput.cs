/*
 * Reuses every charge item filter and adds filters on the mapping's main flag, display order
 * range, account book and charge item.
 */
using System;

namespace Zaltavan.FM.Charges;

public class GetAccountBookChargeItemMappingsInput : GetChargeItemsInput
{
    public bool? IsMain { get; set; }
    public int? DisplayOrderMin { get; set; }
    public int? DisplayOrderMax { get; set; }
    public Guid? AccountBookId { get; set; }
    public Guid? ChargeItemId { get; set; }
}
