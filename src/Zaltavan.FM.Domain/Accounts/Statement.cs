/*
 * Holds one statement as a tenant-scoped, fully audited aggregate. It stores the period, balances,
 * totals and result as settable properties with no logic of their own. Because it implements
 * IMultiTenant, ABP's data filter limits queries to the current tenant through TenantId.
 */
using System;
using Volo.Abp.Domain.Entities.Auditing;
using Volo.Abp.MultiTenancy;

namespace Zaltavan.FM.Accounts;

public class Statement : FullAuditedAggregateRoot<Guid>, IMultiTenant
{
    public virtual Guid? TenantId { get; set; }

    public virtual string? Name { get; set; }

    public virtual string? Alias { get; set; }

    public virtual string? DisplayName { get; set; }

    public virtual DateTime? CheckingDateTime { get; set; }

    public virtual DateTime BeginTime { get; set; }

    public virtual DateTime EndTime { get; set; }

    public virtual string? SerialNumber { get; set; }

    public virtual string? Currency { get; set; }

    public virtual decimal BeginningBalance { get; set; }

    public virtual decimal EndingBalance { get; set; }

    public virtual decimal IncomeTotal { get; set; }

    public virtual decimal ExpenseTotal { get; set; }

    public virtual decimal Balance { get; set; }

    public virtual int StatementType { get; set; }

    /// <summary>
    /// StatementResult is nullable while StatementType is not, so only the type always has a value.
    /// The decimal totals are zero when never set.
    /// </summary>
    public virtual int? StatementResult { get; set; }

    public virtual string? ResultRemark { get; set; }

    public virtual string? Description { get; set; }

    public virtual DateTime StatementDate { get; set; }

    public Statement()
    {
    }
}
