/*
 * Paged, sorted query for attachments, with one nullable filter per AttachmentUpdateDto field
 * except the concurrency stamp, and display order as a Min and Max pair.
 */
using System;
using Volo.Abp.Application.Dtos;

namespace Zaltavan.FM.Attachments;

public class GetAttachmentsInput : PagedAndSortedResultRequestDto
{
    public string? FilterText { get; set; }
    public string? Name { get; set; }
    public string? Description { get; set; }
    public string? EntityType { get; set; }
    public Guid? EntityId { get; set; }
    public string? Group { get; set; }
    public Guid? FileId { get; set; }
    public int? DisplayOrderMin { get; set; }
    public int? DisplayOrderMax { get; set; }
    public string? MimeType { get; set; }
}
