/*
 * Searches attachment records by optional criteria, with ordering and paging, in the FM database
 * context. GetListAsync and GetCountAsync share ApplyFilter, so the count agrees with the rows the
 * pages cover.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Dynamic.Core;
using System.Threading.Tasks;
using Microsoft.EntityFrameworkCore;
using Volo.Abp.Domain.Repositories.EntityFrameworkCore;
using Zaltavan.FM.EntityFrameworkCore;

namespace Zaltavan.FM.Attachments;

public class EfCoreAttachmentRepository : EfCoreRepository<FMDbContext, Attachment, Guid>, IAttachmentRepository
{
    public EfCoreAttachmentRepository(FMDbContext dbContext)
        : base(dbContext)
    {
    }

    /// <summary>
    /// Returns one page of matching attachments. With the default skipCount and maxResultCount, the
    /// whole filtered set is returned.
    /// </summary>
    public virtual async Task<List<Attachment>> GetListAsync(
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
        int skipCount = 0)
    {
        var query = ApplyFilter(await GetQueryableAsync(), filterText, name, description, entityType, entityId, group, fileId, displayOrderMin, displayOrderMax, mimeType);
        // Without a sorting string, attachments come back in ascending DisplayOrder. Any other
        // string must name Attachment properties in Dynamic LINQ form, such as "Name desc".
        query = query.OrderBy(string.IsNullOrWhiteSpace(sorting) ? "DisplayOrder asc" : sorting);
        return await query.PageBy(skipCount, maxResultCount).ToListAsync();
    }

    public virtual async Task<long> GetCountAsync(
        string? filterText = null,
        string? name = null,
        string? description = null,
        string? entityType = null,
        Guid? entityId = null,
        string? group = null,
        Guid? fileId = null,
        int? displayOrderMin = null,
        int? displayOrderMax = null,
        string? mimeType = null)
    {
        // Applies the same filter as GetListAsync, without ordering or paging, so the total
        // matches the pages.
        var query = ApplyFilter(await GetQueryableAsync(), filterText, name, description, entityType, entityId, group, fileId, displayOrderMin, displayOrderMax, mimeType);
        return await query.LongCountAsync();
    }

    protected virtual IQueryable<Attachment> ApplyFilter(
        IQueryable<Attachment> query,
        string? filterText,
        string? name,
        string? description,
        string? entityType,
        Guid? entityId,
        string? group,
        Guid? fileId,
        int? displayOrderMin,
        int? displayOrderMax,
        string? mimeType)
    {
        // entityId and fileId use exact Guid equality, while the text criteria use substring
        // matching; for example, entityType "Charge" also matches "ChargeItem". filterText is ORed
        // over Name, Description, EntityType, Group and MimeType. displayOrderMin 1 with
        // displayOrderMax 3 keeps orders 1, 2 and 3.
        return query
            .WhereIf(!string.IsNullOrWhiteSpace(filterText), e => e.Name!.Contains(filterText!) || e.Description!.Contains(filterText!) || e.EntityType!.Contains(filterText!) || e.Group!.Contains(filterText!) || e.MimeType!.Contains(filterText!))
            .WhereIf(!string.IsNullOrWhiteSpace(name), e => e.Name!.Contains(name!))
            .WhereIf(!string.IsNullOrWhiteSpace(description), e => e.Description!.Contains(description!))
            .WhereIf(!string.IsNullOrWhiteSpace(entityType), e => e.EntityType!.Contains(entityType!))
            .WhereIf(entityId.HasValue, e => e.EntityId == entityId)
            .WhereIf(!string.IsNullOrWhiteSpace(group), e => e.Group!.Contains(group!))
            .WhereIf(fileId.HasValue, e => e.FileId == fileId)
            .WhereIf(displayOrderMin.HasValue, e => e.DisplayOrder >= displayOrderMin)
            .WhereIf(displayOrderMax.HasValue, e => e.DisplayOrder <= displayOrderMax)
            .WhereIf(!string.IsNullOrWhiteSpace(mimeType), e => e.MimeType!.Contains(mimeType!));
    }
}
