/*
 * Carries a file's name, MIME type and raw bytes for download.
 */
namespace Zaltavan.FM.Shared;

public class FileDownloadDto
{
    public string? FileName { get; set; }
    public string? MimeType { get; set; }
    public byte[]? Content { get; set; }
}
