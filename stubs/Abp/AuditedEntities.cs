// Stand-in for ABP's audited entity bases in Volo.Abp.Domain.Entities.Auditing.
using System;

namespace Volo.Abp.Domain.Entities.Auditing;

public interface IAuditedObject
{
    DateTime CreationTime { get; set; }

    Guid? CreatorId { get; set; }

    DateTime? LastModificationTime { get; set; }

    Guid? LastModifierId { get; set; }
}

public abstract class AuditedAggregateRoot<TKey> : AggregateRoot<TKey>, IAuditedObject
{
    public virtual DateTime CreationTime { get; set; }

    public virtual Guid? CreatorId { get; set; }

    public virtual DateTime? LastModificationTime { get; set; }

    public virtual Guid? LastModifierId { get; set; }

    protected AuditedAggregateRoot()
    {
    }

    protected AuditedAggregateRoot(TKey id)
        : base(id)
    {
    }
}

/// <summary>
/// This stub has no soft-delete interface, so nothing sets the deletion fields or hides deleted
/// rows. In ABP this base implements ISoftDelete, and a query filter hides those rows.
/// </summary>
public abstract class FullAuditedAggregateRoot<TKey> : AuditedAggregateRoot<TKey>
{
    public virtual bool IsDeleted { get; set; }

    public virtual Guid? DeleterId { get; set; }

    public virtual DateTime? DeletionTime { get; set; }

    protected FullAuditedAggregateRoot()
    {
    }

    protected FullAuditedAggregateRoot(TKey id)
        : base(id)
    {
    }
}
