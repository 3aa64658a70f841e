/*
 * Input for attaching several stored files at once to one entity, tagged by entity type and group.
 */
using System;
using System.Collections.Generic;

namespace Zaltavan.FM.Attachments;

public class AttachmentCreateBulkDto
{
    public Guid? EntityId { get; set; }
    public string? EntityType { get; set; }
    public string? Group { get; set; }
    public List<Guid> FileIds { get; set; } = new();
}
