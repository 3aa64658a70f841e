/*
 * Describes a tenant-scoped fiscal year with a code, start and end dates, and an active flag. It
 * is audited for creation and modification and has no soft-delete fields.
 */
using System;
using Volo.Abp.Domain.Entities.Auditing;
using Volo.Abp.MultiTenancy;

namespace Zaltavan.FM.FiscalYears;

public class FiscalYear : AuditedAggregateRoot<Guid>, IMultiTenant
{
    public virtual Guid? TenantId { get; set; }

    public virtual string? Name { get; set; }

    public virtual string? Alias { get; set; }

    public virtual string? DisplayName { get; set; }

    public virtual string? Code { get; set; }

    public virtual DateTime StartDate { get; set; }

    public virtual DateTime EndDate { get; set; }

    public virtual bool IsActive { get; set; }

    public FiscalYear()
    {
    }
}
