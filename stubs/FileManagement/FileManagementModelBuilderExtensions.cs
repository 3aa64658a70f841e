// Stand-in for EasyAbp.FileManagement's EF Core mapping: the file table.
using EasyAbp.FileManagement.Files;
using Microsoft.EntityFrameworkCore;

namespace EasyAbp.FileManagement.EntityFrameworkCore;

public static class FileManagementModelBuilderExtensions
{
    public static void ConfigureFileManagement(this ModelBuilder builder)
    {
        builder.Entity<File>(b => b.ToTable("EasyAbpFileManagementFiles"));
    }
}
