/*
 * Input linking one charge item to one account book, with a main flag and display order.
 */
using System;

namespace Zaltavan.FM.Charges;

public class AccountBookChargeItemMappingCreateDto
{
    public Guid AccountBookId { get; set; }
    public Guid ChargeItemId { get; set; }
    public bool IsMain { get; set; }
    public int DisplayOrder { get; set; }
}
