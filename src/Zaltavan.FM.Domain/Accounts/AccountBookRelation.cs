/*
 * Tenant-scoped, fully audited link from a master account book to a slave one, typed as parent or
 * children.
 */
using System;
using Volo.Abp.Domain.Entities.Auditing;
using Volo.Abp.MultiTenancy;

namespace Zaltavan.FM.Accounts;

public class AccountBookRelation : FullAuditedAggregateRoot<Guid>, IMultiTenant
{
    public virtual Guid? TenantId { get; set; }

    public virtual Guid MasterId { get; set; }

    public virtual Guid SlaveId { get; set; }

    public virtual AccountBookRelationType RelationType { get; set; }

    /// <summary>
    /// The parameterless constructor leaves the id unset; code creating relations uses the other
    /// one with a generated id.
    /// </summary>
    public AccountBookRelation()
    {
    }

    public AccountBookRelation(Guid id, Guid masterId, Guid slaveId, AccountBookRelationType relationType)
        : base(id)
    {
        MasterId = masterId;
        SlaveId = slaveId;
        RelationType = relationType;
    }
}
