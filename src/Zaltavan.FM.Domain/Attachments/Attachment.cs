/*
 * Records a file reference attached to another entity. The target is identified by the EntityType
 * string and the EntityId pair, with a group and a display order. The record is tenant-scoped and
 * fully audited.
 */
using System;
using Volo.Abp.Domain.Entities.Auditing;
using Volo.Abp.MultiTenancy;

namespace Zaltavan.FM.Attachments;

public class Attachment : FullAuditedAggregateRoot<Guid>, IMultiTenant
{
    public virtual Guid? TenantId { get; set; }

    public virtual string? Name { get; set; }

    public virtual string? Description { get; set; }

    public virtual string? EntityType { get; set; }

    public virtual Guid? EntityId { get; set; }

    public virtual string? Group { get; set; }

    public virtual Guid? FileId { get; set; }

    public virtual int DisplayOrder { get; set; }

    public virtual string? MimeType { get; set; }

    public Attachment()
    {
    }

    /// <summary>
    /// AttachmentManager.CreateAsync calls this constructor. It copies each argument into its
    /// property and hands the id to the base class.
    /// </summary>
    public Attachment(Guid id, string? name, string? description, string? entityType, Guid? entityId, string? group, Guid? fileId, int displayOrder, string? mimeType)
        : base(id)
    {
        Name = name;
        Description = description;
        EntityType = entityType;
        EntityId = entityId;
        Group = group;
        FileId = fileId;
        DisplayOrder = displayOrder;
        MimeType = mimeType;
    }
}
