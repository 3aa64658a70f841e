/*
 * Account book aggregate, soft-deletable with full audit fields and scoped to a tenant, holding
 * names, serial number, usage and validity dates, an owner id, an active flag and a display order.
 */
using System;
using Volo.Abp.Domain.Entities.Auditing;
using Volo.Abp.MultiTenancy;

namespace Zaltavan.FM.Accounts;

public class AccountBook : FullAuditedAggregateRoot<Guid>, IMultiTenant
{
    /// <summary>
    /// Under ABP multi-tenancy, a null TenantId marks a book that belongs to the host rather than
    /// to a tenant.
    /// </summary>
    public virtual Guid? TenantId { get; set; }

    public virtual string? Name { get; set; }

    public virtual string? Alias { get; set; }

    public virtual string? DisplayName { get; set; }

    public virtual string? SerialNumber { get; set; }

    public virtual DateTime? StartUsingDate { get; set; }

    public virtual DateTime? ValidityBeginDate { get; set; }

    public virtual DateTime? ValidityEndDate { get; set; }

    public virtual Guid? OwnerId { get; set; }

    public virtual bool IsActive { get; set; }

    public virtual int DisplayOrder { get; set; }

    public AccountBook()
    {
    }
}
