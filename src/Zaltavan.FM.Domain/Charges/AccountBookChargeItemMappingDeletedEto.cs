/*
 * Carries a tenant id and a mapping list that starts empty rather than null.
 */
using System;
using System.Collections.Generic;

namespace Zaltavan.FM.Charges;

public class AccountBookChargeItemMappingDeletedEto
{
    public Guid? TenantId { get; set; }
    public List<AccountBookChargeItemMapping> AccountBookChargeItemMappings { get; set; } = new();
}
