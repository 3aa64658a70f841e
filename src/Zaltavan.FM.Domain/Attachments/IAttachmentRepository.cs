/*
 * Defines a paged, filtered attachment list and its matching count. Both take the same filter
 * arguments, so a page and its total share one set of criteria. displayOrder comes as a Min/Max
 * pair. Paging defaults to skip 0 and take int.MaxValue.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Volo.Abp.Domain.Repositories;

namespace Zaltavan.FM.Attachments;

public interface IAttachmentRepository : IRepository<Attachment, Guid>
{
    Task<List<Attachment>> GetListAsync(
        string? filterText = null,
        string? name = null,
        string? description = null,
        string? entityType = null,
        Guid? entityId = null,
        string? group = null,
        Guid? fileId = null,
        int? displayOrderMin = null,
        int? displayOrderMax = null,
        string? mimeType = null,
        string? sorting = null,
        int maxResultCount = int.MaxValue,
        int skipCount = 0);

    Task<long> GetCountAsync(
        string? filterText = null,
        string? name = null,
        string? description = null,
        string? entityType = null,
        Guid? entityId = null,
        string? group = null,
        Guid? fileId = null,
        int? displayOrderMin = null,
        int? displayOrderMax = null,
        string? mimeType = null);
}
