// Stand-in for EasyAbp.FileManagement's file app service: reads a stored file's info from the file table.
using System;
using System.Threading.Tasks;
using EasyAbp.FileManagement.Files.Dtos;
using Volo.Abp.Application.Services;
using Volo.Abp.DependencyInjection;
using Volo.Abp.Domain.Repositories;

namespace EasyAbp.FileManagement.Files;

public interface IFileAppService : IApplicationService
{
    Task<FileInfoDto> GetAsync(Guid id);
}

public class FileAppService : IFileAppService, ITransientDependency
{
    private readonly IRepository<File, Guid> _fileRepository;

    public FileAppService(IRepository<File, Guid> fileRepository)
    {
        _fileRepository = fileRepository;
    }

    public async Task<FileInfoDto> GetAsync(Guid id)
    {
        var file = await _fileRepository.GetAsync(id);
        return new FileInfoDto { Id = file.Id, FileName = file.FileName, MimeType = file.MimeType };
    }
}
