/*
 * Describes a file by name and type; the two-argument constructor also gives it a fresh random
 * token.
 */
using System;

namespace Zaltavan.FM.Shared;

public class FileDto
{
    public string? FileName { get; set; }
    public string? FileType { get; set; }
    public string? FileToken { get; set; }

    public FileDto()
    {
    }

    public FileDto(string fileName, string fileType)
    {
        FileName = fileName;
        FileType = fileType;
        // Format N gives 32 hex digits without hyphens.
        FileToken = Guid.NewGuid().ToString("N");
    }
}
