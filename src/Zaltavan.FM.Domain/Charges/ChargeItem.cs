/*
 * Holds one charge as a tenant-scoped, fully audited aggregate. It stores amounts, dates,
 * reconciliation fields, and the ids of the people, payment method and category involved. All of
 * these are plain properties with no logic.
 */
using System;
using Volo.Abp.Domain.Entities.Auditing;
using Volo.Abp.MultiTenancy;

namespace Zaltavan.FM.Charges;

public class ChargeItem : FullAuditedAggregateRoot<Guid>, IMultiTenant
{
    public virtual Guid? TenantId { get; set; }

    public virtual string? Name { get; set; }

    public virtual string? Alias { get; set; }

    /// <summary>
    /// ChargeItemManager reads these values for items that share the same tenant and category, and
    /// from them computes the next number. Editing a serial here therefore changes later numbering.
    /// </summary>
    public virtual string? SerialNumber { get; set; }

    public virtual ChargeType ChargeType { get; set; }

    public virtual DateTime ChargeDate { get; set; }

    public virtual decimal Accrued { get; set; }

    public virtual decimal Actual { get; set; }

    public virtual string? Description { get; set; }

    public virtual string? TransactionNumber { get; set; }

    public virtual DateTime? TransactionTime { get; set; }

    public virtual bool IsAccountChecked { get; set; }

    public virtual DateTime? AccountCheckingTime { get; set; }

    public virtual string? AccountCheckingNotes { get; set; }

    public virtual Guid? PayerId { get; set; }

    public virtual Guid? PayeeId { get; set; }

    /// <summary>
    /// OperatorId is the only user reference that is not nullable, so every charge item carries
    /// one.
    /// </summary>
    public virtual Guid OperatorId { get; set; }

    public virtual Guid? VerifierId { get; set; }

    public virtual Guid? CashierId { get; set; }

    public virtual Guid? ClerkId { get; set; }

    public virtual Guid? AccountingSupervisorId { get; set; }

    public virtual Guid? NegativeId { get; set; }

    public virtual Guid? PaymentMethodId { get; set; }

    public virtual Guid? ChargeCategoryId { get; set; }

    public ChargeItem()
    {
    }
}
