/*
 * Pairs a statement item with its transaction operator's user record, which may be absent.
 */
using Volo.Abp.Identity;

namespace Zaltavan.FM.Accounts;

public class StatementItemWithNavigationPropertiesDto
{
    public StatementItemDto StatementItem { get; set; } = null!;
    public IdentityUserDto? TransactionOperator { get; set; }
}
