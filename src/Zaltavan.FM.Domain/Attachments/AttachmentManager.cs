/*
 * Creates and updates Attachment aggregates through IAttachmentRepository. New ids come from the
 * domain service's GuidGenerator, and each call returns the entity the repository stored.
 */
using System;
using System.Threading.Tasks;
using Volo.Abp.Domain.Services;

namespace Zaltavan.FM.Attachments;

public class AttachmentManager : DomainService
{
    private readonly IAttachmentRepository _attachmentRepository;

    public AttachmentManager(IAttachmentRepository attachmentRepository)
    {
        _attachmentRepository = attachmentRepository;
    }

    /// <summary>
    /// Arguments go into the new entity unchecked, so nulls and repeated values are stored exactly
    /// as given.
    /// </summary>
    public virtual async Task<Attachment> CreateAsync(string? name, string? description, string? entityType, Guid? entityId, string? group, Guid? fileId, int displayOrder, string? mimeType)
    {
        var attachment = new Attachment(GuidGenerator.Create(), name, description, entityType, entityId, group, fileId, displayOrder, mimeType);

        return await _attachmentRepository.InsertAsync(attachment);
    }

    public virtual async Task<Attachment> UpdateAsync(Guid id, string? name, string? description, string? entityType, Guid? entityId, string? group, Guid? fileId, int displayOrder, string? mimeType, string? concurrencyStamp = null)
    {
        // GetAsync throws when no attachment has this id, so an unknown id stops the update before
        // any field changes.
        var attachment = await _attachmentRepository.GetAsync(id);

        // Every field is overwritten. A caller wanting a partial update must pass the current
        // values back, because a null here clears the stored value.
        attachment.Name = name;
        attachment.Description = description;
        attachment.EntityType = entityType;
        attachment.EntityId = entityId;
        attachment.Group = group;
        attachment.FileId = fileId;
        attachment.DisplayOrder = displayOrder;
        attachment.MimeType = mimeType;

        return await _attachmentRepository.UpdateAsync(attachment);
    }
}
