// Stand-in for ABP Identity's EF Core mapping (Volo.Abp.Identity.EntityFrameworkCore): the users table.
using Microsoft.EntityFrameworkCore;

namespace Volo.Abp.Identity.EntityFrameworkCore;

public static class IdentityModelBuilderExtensions
{
    public static void ConfigureIdentity(this ModelBuilder builder)
    {
        builder.Entity<IdentityUser>(b => b.ToTable("AbpUsers"));
    }
}
