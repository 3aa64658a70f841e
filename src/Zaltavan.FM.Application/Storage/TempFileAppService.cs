/*
 * Serves temporary files kept in a distributed byte cache under each file's token, either as bytes
 * with name and MIME type or as a download stream.
 */
using System.IO;
using System.Threading.Tasks;
using Volo.Abp.Caching;
using Volo.Abp.Content;
using Volo.Abp.Domain.Entities;
using Zaltavan.FM.Shared;

namespace Zaltavan.FM.Storage;

public class TempFileAppService : FMAppService, ITempFileAppService
{
    private readonly IDistributedCache<byte[]> _cache;
    
    public TempFileAppService(IDistributedCache<byte[]> cache)
    {
        _cache = cache;
    }

    public async Task<FileDownloadDto> GetFileWithBytesAsync(FileDto file)
    {
        var fileBytes = await GetContentAsync(file);
        
        return new FileDownloadDto
        {
            FileName = file.FileName,
            MimeType = file.FileType,
            Content = fileBytes
        };
    }

    public async Task<RemoteStreamContent> GetFileWithStreamAsync(FileDto file)
    {
        // Wraps the whole cached array in memory, so the cache itself is not read as a stream.
        var stream = new MemoryStream(await GetContentAsync(file));
        
        return new RemoteStreamContent(
            stream, file.FileName, file.FileType
        );
    }

    private async Task<byte[]> GetContentAsync(FileDto file)
    {
        // A missing entry comes back null and becomes EntityNotFoundException carrying the token,
        // so neither method returns empty content.
        return await _cache.GetAsync(file.FileToken) ?? throw new EntityNotFoundException(typeof(FileDto), file.FileToken);
    }
}
