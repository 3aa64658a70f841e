/*
 * Serves listing, lookup, creation, update, deletion and Excel export of attachment records, with
 * the class-level FM.Attachments permission plus narrower ones for create, edit and delete. Reads
 * go straight to the attachment repository and are mapped to DTOs, while create and update go
 * through AttachmentManager. The export endpoint allows anonymous callers, so a client first calls
 * GetDownloadTokenAsync, which stores a token in the distributed cache for 30 seconds. It then
 * passes that token to GetListAsExcelFileAsync, which checks it against the cache before building
 * the spreadsheet.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq.Dynamic.Core;
using System.Threading.Tasks;
using Zaltavan.FM.Shared;
using Microsoft.AspNetCore.Authorization;
using Volo.Abp;
using Volo.Abp.Application.Dtos;
using Volo.Abp.Application.Services;
using Volo.Abp.Caching;
using Volo.Abp.Content;
using Volo.Abp.Domain.Repositories;
using MiniExcelLibs;
using Volo.Abp.Authorization;
using Microsoft.Extensions.Caching.Distributed;

namespace Zaltavan.FM.Attachments;

/// <summary>
/// Cache payload for one download token; it stores the token itself so the export can compare the
/// stored value with the one presented.
/// </summary>
[Serializable]
public class AttachmentExcelDownloadTokenCacheItem
{
    public string Token { get; set; } = null!;
}

[RemoteService(IsEnabled = false)]
[Authorize("FM.Attachments")]
public class AttachmentsAppService : ApplicationService, IAttachmentsAppService
{
    private readonly IDistributedCache<AttachmentExcelDownloadTokenCacheItem, string> _excelDownloadTokenCache;
    private readonly IAttachmentRepository _attachmentRepository;
    private readonly AttachmentManager _attachmentManager;

    public AttachmentsAppService(IAttachmentRepository attachmentRepository, AttachmentManager attachmentManager, IDistributedCache<AttachmentExcelDownloadTokenCacheItem, string> excelDownloadTokenCache)
    {
        _excelDownloadTokenCache = excelDownloadTokenCache;
        _attachmentRepository = attachmentRepository;
        _attachmentManager = attachmentManager;
    }

    public virtual async Task<PagedResultDto<AttachmentDto>> GetListAsync(GetAttachmentsInput input)
    {
        // The count and the page query take the same filters, so TotalCount reflects the whole
        // filtered set rather than only the returned page.
        var totalCount = await _attachmentRepository.GetCountAsync(input.FilterText, input.Name, input.Description, input.EntityType, input.EntityId, input.Group, input.FileId, input.DisplayOrderMin, input.DisplayOrderMax, input.MimeType);
        var items = await _attachmentRepository.GetListAsync(input.FilterText, input.Name, input.Description, input.EntityType, input.EntityId, input.Group, input.FileId, input.DisplayOrderMin, input.DisplayOrderMax, input.MimeType, input.Sorting, input.MaxResultCount, input.SkipCount);

        return new PagedResultDto<AttachmentDto>
        {
            TotalCount = totalCount,
            Items = ObjectMapper.Map<List<Attachment>, List<AttachmentDto>>(items)
        };
    }

    public virtual async Task<AttachmentDto> GetAsync(Guid id)
    {
        return ObjectMapper.Map<Attachment, AttachmentDto>(await _attachmentRepository.GetAsync(id));
    }

    [Authorize("FM.Attachments.Delete")]
    public virtual async Task DeleteAsync(Guid id)
    {
        await _attachmentRepository.DeleteAsync(id);
    }

    [Authorize("FM.Attachments.Create")]
    public virtual async Task<AttachmentDto> CreateAsync(AttachmentCreateDto input)
    {
        var attachment = await _attachmentManager.CreateAsync(input.Name, input.Description, input.EntityType, input.EntityId, input.Group, input.FileId, input.DisplayOrder, input.MimeType);

        return ObjectMapper.Map<Attachment, AttachmentDto>(attachment);
    }

    [Authorize("FM.Attachments.Edit")]
    public virtual async Task<AttachmentDto> UpdateAsync(Guid id, AttachmentUpdateDto input)
    {
        var attachment = await _attachmentManager.UpdateAsync(id, input.Name, input.Description, input.EntityType, input.EntityId, input.Group, input.FileId, input.DisplayOrder, input.MimeType, input.ConcurrencyStamp);

        return ObjectMapper.Map<Attachment, AttachmentDto>(attachment);
    }

    [AllowAnonymous]
    public virtual async Task<IRemoteStreamContent> GetListAsExcelFileAsync(AttachmentExcelDownloadDto input)
    {
        // The presented token is also the cache key, so a token that was never issued or has
        // passed its 30-second expiry yields null here.
        var downloadToken = await _excelDownloadTokenCache.GetAsync(input.DownloadToken);
        // Rejects both a missing cache entry and an entry whose stored token differs from the one
        // supplied.
        if (downloadToken == null || input.DownloadToken != downloadToken.Token)
        {
            throw new AbpAuthorizationException("Invalid download token: " + input.DownloadToken);
        }

        // Passing null sorting, int.MaxValue as the maximum result count and 0 to skip returns
        // every row matching the filters in one list.
        var attachments = await _attachmentRepository.GetListAsync(
            input.FilterText,
            input.Name,
            input.Description,
            input.EntityType,
            input.EntityId,
            input.Group,
            input.FileId,
            input.DisplayOrderMin,
            input.DisplayOrderMax,
            input.MimeType,
            null,
            int.MaxValue,
            0);
        var attachmentDtos = ObjectMapper.Map<List<Attachment>, List<AttachmentExcelDto>>(attachments);

        // MiniExcel writes the DTO list into memory as an xlsx workbook, which leaves the position
        // at the end of the stream; rewinding to 0 lets the returned content be read from the
        // start instead of appearing empty.
        var memoryStream = new MemoryStream();
        await memoryStream.SaveAsAsync(attachmentDtos);
        memoryStream.Seek(0, SeekOrigin.Begin);

        return new RemoteStreamContent(memoryStream, "Attachments.xlsx", "application/vnd.openxmlformats-officedocument.spreadsheetml.sheet");
    }

    public async Task<DownloadTokenResultDto> GetDownloadTokenAsync()
    {
        // The "N" format gives 32 hex digits without hyphens, and the same string serves as both
        // cache key and stored value.
        var token = Guid.NewGuid().ToString("N");

        // Absolute expiry 30 seconds after this call bounds how long the token can be used for the
        // export.
        await _excelDownloadTokenCache.SetAsync(
            token,
            new AttachmentExcelDownloadTokenCacheItem { Token = token },
            new DistributedCacheEntryOptions
            {
                AbsoluteExpirationRelativeToNow = TimeSpan.FromSeconds(30)
            });

        return new DownloadTokenResultDto
        {
            Token = token
        };
    }
}
