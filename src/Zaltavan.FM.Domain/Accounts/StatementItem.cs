/*
 * Stores one line of a statement, tied to it by the nullable StatementId. It carries dates,
 * voucher and transaction references, and amounts. It has no behaviour of its own and is queried
 * through EfCoreStatementItemRepository.
 */
using System;
using Volo.Abp.Domain.Entities.Auditing;
using Volo.Abp.MultiTenancy;

namespace Zaltavan.FM.Accounts;

public class StatementItem : FullAuditedAggregateRoot<Guid>, IMultiTenant
{
    public virtual Guid? TenantId { get; set; }

    public virtual DateTime AccountDate { get; set; }

    public virtual DateTime TransactionDate { get; set; }

    public virtual Guid? TransactionMethodId { get; set; }

    public virtual Guid? VoucherCategoryId { get; set; }

    public virtual Guid? VoucherId { get; set; }

    public virtual string? VoucherNumber { get; set; }

    public virtual string? TransactionNumber { get; set; }

    public virtual string? Summary { get; set; }

    /// <summary>
    /// These three amounts are nullable. EfCoreStatementItemRepository drops rows with a null
    /// amount whenever a bound is given for that amount.
    /// </summary>
    public virtual decimal? DebitAmount { get; set; }

    public virtual decimal? CreditAmount { get; set; }

    public virtual decimal? Balance { get; set; }

    public virtual Guid? TransactionOperatorId { get; set; }

    public virtual Guid? StatementId { get; set; }

    public StatementItem()
    {
    }
}
