/*
 * Pairs a StatementItem with its operator user. EfCoreStatementItemRepository fills the user only
 * for single-item lookups.
 */
using Volo.Abp.Identity;

namespace Zaltavan.FM.Accounts;

public class StatementItemWithNavigationProperties
{
    public StatementItem StatementItem { get; set; } = null!;
    public IdentityUser? TransactionOperator { get; set; }
}
