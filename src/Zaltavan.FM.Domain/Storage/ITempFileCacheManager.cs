/*
 * Abstracts storing file bytes under a token so they can be retrieved for a short time.
 */
using System.Threading.Tasks;

namespace Zaltavan.FM.Storage;

public interface ITempFileCacheManager
{
    Task SetFileAsync(string token, byte[] content);
}
