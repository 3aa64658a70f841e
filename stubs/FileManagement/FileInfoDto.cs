// Stand-in for EasyAbp.FileManagement's file DTO.
using System;
using Volo.Abp.Application.Dtos;

namespace EasyAbp.FileManagement.Files.Dtos;

public class FileInfoDto : EntityDto<Guid>
{
    public string FileName { get; set; } = null!;

    public string? MimeType { get; set; }
}
