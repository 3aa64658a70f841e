/*
 * EF Core context for the FM application on ABP, with one DbSet for each FM entity. In
 * OnModelCreating it adds the Identity and file-management mappings to the same model, which lets
 * the repositories reach IdentityUser through Set<IdentityUser>().
 */
using EasyAbp.FileManagement.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore;
using Volo.Abp.EntityFrameworkCore;
using Volo.Abp.Identity.EntityFrameworkCore;
using Zaltavan.FM.Accounts;
using Zaltavan.FM.Attachments;
using Zaltavan.FM.Charges;
using Zaltavan.FM.FiscalYears;
using Zaltavan.FM.Payments;

namespace Zaltavan.FM.EntityFrameworkCore;

public class FMDbContext : AbpDbContext<FMDbContext>
{
    /// <summary>
    /// The null! initializers only satisfy nullable analysis; EF Core assigns the DbSet properties
    /// when it constructs the context.
    /// </summary>
    public DbSet<AccountBook> AccountBooks { get; set; } = null!;
    public DbSet<AccountBookRelation> AccountBookRelations { get; set; } = null!;
    public DbSet<Statement> Statements { get; set; } = null!;
    public DbSet<StatementItem> StatementItems { get; set; } = null!;
    public DbSet<ChargeCategory> ChargeCategories { get; set; } = null!;
    public DbSet<ChargeItem> ChargeItems { get; set; } = null!;
    public DbSet<AccountBookChargeItemMapping> AccountBookChargeItemMappings { get; set; } = null!;
    public DbSet<PaymentMethod> PaymentMethods { get; set; } = null!;
    public DbSet<FiscalYear> FiscalYears { get; set; } = null!;
    public DbSet<Attachment> Attachments { get; set; } = null!;

    public FMDbContext(DbContextOptions<FMDbContext> options)
        : base(options)
    {
    }

    protected override void OnModelCreating(ModelBuilder builder)
    {
        base.OnModelCreating(builder);

        // Without this mapping, the Set<IdentityUser>() lookups in the charge item repository
        // would have no entity type to resolve.
        builder.ConfigureIdentity();
        builder.ConfigureFileManagement();
    }
}
