/*
 * Has the same shape as the deleted payload: a tenant id plus a mapping list that starts empty.
 */
using System;
using System.Collections.Generic;

namespace Zaltavan.FM.Charges;

public class AccountBookChargeItemMappingUpdatedEto
{
    public Guid? TenantId { get; set; }
    public List<AccountBookChargeItemMapping> AccountBookChargeItemMappings { get; set; } = new();
}
