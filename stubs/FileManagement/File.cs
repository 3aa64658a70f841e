// Stand-in for EasyAbp.FileManagement's stored file entity (uploading is that module's own and is not rebuilt).
using System;
using Volo.Abp.Domain.Entities;

namespace EasyAbp.FileManagement.Files;

public class File : Entity<Guid>
{
    public virtual string FileName { get; protected set; } = null!;

    public virtual string? MimeType { get; protected set; }

    protected File()
    {
    }

    public File(Guid id, string fileName, string? mimeType)
        : base(id)
    {
        FileName = fileName;
        MimeType = mimeType;
    }
}
