/*
 * Defines a tenant-scoped, fully audited charge category with a ChargeType, a display order and an
 * active flag.
 */
using System;
using Volo.Abp.Domain.Entities.Auditing;
using Volo.Abp.MultiTenancy;

namespace Zaltavan.FM.Charges;

public class ChargeCategory : FullAuditedAggregateRoot<Guid>, IMultiTenant
{
    public virtual Guid? TenantId { get; set; }

    public virtual string? Name { get; set; }

    public virtual string? Alias { get; set; }

    public virtual string? DisplayName { get; set; }

    /// <summary>
    /// ChargeItemManager uses this value as the prefix for new serial numbers and treats null as
    /// empty.
    /// </summary>
    public virtual string? Code { get; set; }

    public virtual string? Description { get; set; }

    public virtual ChargeType ChargeType { get; set; }

    public virtual int DisplayOrder { get; set; }

    public virtual bool IsActive { get; set; }

    public ChargeCategory()
    {
    }
}
