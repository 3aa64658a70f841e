// Stand-in for ABP's Volo.Abp.EntityFrameworkCore.AbpDbContext: sets audit fields and a new concurrency stamp on save.
using System;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.Extensions.DependencyInjection;
using Volo.Abp.Domain.Entities;
using Volo.Abp.Domain.Entities.Auditing;
using Volo.Abp.Timing;
using Volo.Abp.Users;

namespace Volo.Abp.EntityFrameworkCore;

public abstract class AbpDbContext<TDbContext> : DbContext
    where TDbContext : DbContext
{
    protected AbpDbContext(DbContextOptions<TDbContext> options)
        : base(options)
    {
    }

    public override Task<int> SaveChangesAsync(bool acceptAllChangesOnSuccess, CancellationToken cancellationToken = default)
    {
        var serviceProvider = this.GetService<IDbContextOptions>().FindExtension<CoreOptionsExtension>()!.ApplicationServiceProvider!;
        var now = serviceProvider.GetRequiredService<IClock>().Now;
        var userId = serviceProvider.GetRequiredService<ICurrentUser>().Id;

        foreach (var entry in ChangeTracker.Entries())
        {
            // Deleted entries pass through untouched in this stub, so rows are removed outright.
            // ABP's context instead turns a delete of a soft-delete entity into an update that
            // sets IsDeleted and the deletion audit fields.
            if (entry.State is not (EntityState.Added or EntityState.Modified))
            {
                continue;
            }

            if (entry.Entity is IHasConcurrencyStamp concurrencyStamped)
            {
                concurrencyStamped.ConcurrencyStamp = Guid.NewGuid().ToString("N");
            }

            if (entry.Entity is IAuditedObject audited && entry.State == EntityState.Added)
            {
                audited.CreationTime = now;
                audited.CreatorId = userId;
            }
            else if (entry.Entity is IAuditedObject modified)
            {
                modified.LastModificationTime = now;
                modified.LastModifierId = userId;
            }
        }

        return base.SaveChangesAsync(acceptAllChangesOnSuccess, cancellationToken);
    }
}
