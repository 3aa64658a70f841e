/*
 * Writes file bytes into ABP's typed distributed cache under the given token. The class is
 * registered as transient.
 */
using System;
using System.Threading.Tasks;
using Microsoft.Extensions.Caching.Distributed;
using Volo.Abp.Caching;
using Volo.Abp.DependencyInjection;

namespace Zaltavan.FM.Storage;

public class TempFileCacheManager : ITempFileCacheManager, ITransientDependency
{
    private readonly IDistributedCache<byte[]> _cache;

    public TempFileCacheManager(IDistributedCache<byte[]> cache)
    {
        _cache = cache;
    }

    public async Task SetFileAsync(string token, byte[] content)
    {
        // The entry expires one minute after it is written, whether or not it is read. Writing the
        // same token again replaces the bytes.
        await _cache.SetAsync(token, content, new DistributedCacheEntryOptions
        {
            AbsoluteExpirationRelativeToNow = TimeSpan.FromMinutes(1)
        });
    }
}
