/*
 * Input for editing an attachment: its labels, the entity and group it belongs to, its file,
 * display order and MIME type, plus the concurrency stamp.
 */
using System;

namespace Zaltavan.FM.Attachments;

public class AttachmentUpdateDto
{
    public string? Name { get; set; }
    public string? Description { get; set; }
    public string? EntityType { get; set; }
    public Guid? EntityId { get; set; }
    public string? Group { get; set; }
    public Guid? FileId { get; set; }
    public int DisplayOrder { get; set; }
    public string? MimeType { get; set; }
    public string? ConcurrencyStamp { get; set; }
}
