/*
 * Stores a tenant-scoped, fully audited payment method. It holds naming fields, an additional fee
 * with a percentage flag, a display order and an active flag.
 */
using System;
using Volo.Abp.Domain.Entities.Auditing;
using Volo.Abp.MultiTenancy;

namespace Zaltavan.FM.Payments;

public class PaymentMethod : FullAuditedAggregateRoot<Guid>, IMultiTenant
{
    public virtual Guid? TenantId { get; set; }

    public virtual string? Name { get; set; }

    public virtual string? Alias { get; set; }

    public virtual string? DisplayName { get; set; }

    public virtual string? Description { get; set; }

    /// <summary>
    /// The fee and its flag are only stored. Nothing in this class computes a charge from them.
    /// </summary>
    public virtual decimal AdditionalFee { get; set; }

    public virtual bool AdditionalFeeByPercentage { get; set; }

    public virtual int DisplayOrder { get; set; }

    public virtual bool IsActive { get; set; }

    public PaymentMethod()
    {
    }
}
