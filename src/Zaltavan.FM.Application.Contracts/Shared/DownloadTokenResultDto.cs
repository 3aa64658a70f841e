/*
 * Wraps a single download token string as a result object.
 */
namespace Zaltavan.FM.Shared;

public class DownloadTokenResultDto
{
    public string? Token { get; set; }
}
