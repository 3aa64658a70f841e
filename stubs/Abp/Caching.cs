// Stand-in for ABP's typed distributed cache (Volo.Abp.Caching) over Microsoft's IDistributedCache: items as JSON, keys prefixed by the item type.
using System.Text.Json;
using System.Threading.Tasks;
using Microsoft.Extensions.Caching.Distributed;

namespace Volo.Abp.Caching;

public interface IDistributedCache<TCacheItem, TCacheKey>
    where TCacheItem : class
{
    Task<TCacheItem?> GetAsync(TCacheKey key);

    Task SetAsync(TCacheKey key, TCacheItem value, DistributedCacheEntryOptions? options = null);
}

public interface IDistributedCache<TCacheItem> : IDistributedCache<TCacheItem, string>
    where TCacheItem : class
{
}

public class DistributedCache<TCacheItem, TCacheKey> : IDistributedCache<TCacheItem, TCacheKey>
    where TCacheItem : class
{
    private readonly IDistributedCache _cache;

    public DistributedCache(IDistributedCache cache)
    {
        _cache = cache;
    }

    public async Task<TCacheItem?> GetAsync(TCacheKey key)
    {
        var bytes = await _cache.GetAsync(NormalizeKey(key));
        return bytes == null ? null : JsonSerializer.Deserialize<TCacheItem>(bytes);
    }

    public Task SetAsync(TCacheKey key, TCacheItem value, DistributedCacheEntryOptions? options = null)
    {
        // Without options, an entry in this stub gets empty DistributedCacheEntryOptions and so
        // never expires. ABP falls back to its global cache entry options instead.
        return _cache.SetAsync(NormalizeKey(key), JsonSerializer.SerializeToUtf8Bytes(value), options ?? new DistributedCacheEntryOptions());
    }

    private static string NormalizeKey(TCacheKey key) => $"{typeof(TCacheItem).FullName}:{key}";
}

public class DistributedCache<TCacheItem> : DistributedCache<TCacheItem, string>, IDistributedCache<TCacheItem>
    where TCacheItem : class
{
    public DistributedCache(IDistributedCache cache)
        : base(cache)
    {
    }
}
