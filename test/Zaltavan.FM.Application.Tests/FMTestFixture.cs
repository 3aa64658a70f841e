/*
 * Hosts the whole application in a plain service container built from the host module, backed by a
 * SQLite file unique to each fixture instance. The schema is created on construction and the file
 * is deleted on dispose. The fixture registers itself as the handler for the three account-book
 * mapping events and appends each one to Events. Tests snapshot the count of that list before an
 * action. Get resolves services from a fresh scope each call, and SignIn sets the thread principal
 * that supplies the current user.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Claims;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Volo.Abp.Domain.Repositories;
using Volo.Abp.EventBus.Distributed;
using Volo.Abp.Identity;
using Zaltavan.FM.Charges;
using Zaltavan.FM.EntityFrameworkCore;

namespace Zaltavan.FM;

public class FMTestFixture : IDisposable,
    IDistributedEventHandler<AccountBookChargeItemMappingCreatedEto>,
    IDistributedEventHandler<AccountBookChargeItemMappingUpdatedEto>,
    IDistributedEventHandler<AccountBookChargeItemMappingDeletedEto>
{
    /// <summary>
    /// A new file name per instance keeps each test class's data apart.
    /// </summary>
    private readonly string _databasePath = Path.Combine(Path.GetTempPath(), $"zaltavan-fm-test-{Guid.NewGuid():N}.db");
    private readonly ServiceProvider _serviceProvider;

    public List<object> Events { get; } = new();

    public FMTestFixture()
    {
        var configuration = new ConfigurationBuilder()
            .AddInMemoryCollection(new Dictionary<string, string?> { ["ConnectionStrings:Default"] = $"Data Source={_databasePath}" })
            .Build();
        var services = new ServiceCollection();
        services.AddApplication<FMHttpApiHostModule>(configuration);
        // These registrations point at this instance, so raised mapping events land in this
        // fixture's Events list.
        services.AddSingleton<IDistributedEventHandler<AccountBookChargeItemMappingCreatedEto>>(this);
        services.AddSingleton<IDistributedEventHandler<AccountBookChargeItemMappingUpdatedEto>>(this);
        services.AddSingleton<IDistributedEventHandler<AccountBookChargeItemMappingDeletedEto>>(this);
        _serviceProvider = services.BuildServiceProvider();
        // Builds the schema from the EF model before any test runs.
        Get<FMDbContext>().Database.EnsureCreated();
    }

    public T Get<T>()
        where T : notnull
    {
        // Each call creates a new scope, so scoped services such as the DbContext are not shared
        // between calls.
        return _serviceProvider.CreateScope().ServiceProvider.GetRequiredService<T>();
    }

    public async Task<IdentityUser> CreateUserAsync(string userName, string? name = null, string? surname = null)
    {
        return await Get<IRepository<IdentityUser, Guid>>().InsertAsync(new IdentityUser(Guid.NewGuid(), userName) { Name = name, Surname = surname });
    }

    public static void SignIn(IdentityUser user)
    {
        // Sets only a NameIdentifier claim with the user's id on the current thread.
        Thread.CurrentPrincipal = new ClaimsPrincipal(new ClaimsIdentity(new[] { new Claim(ClaimTypes.NameIdentifier, user.Id.ToString()) }, "Test"));
    }

    public Task HandleEventAsync(AccountBookChargeItemMappingCreatedEto eventData) => Record(eventData);

    public Task HandleEventAsync(AccountBookChargeItemMappingUpdatedEto eventData) => Record(eventData);

    public Task HandleEventAsync(AccountBookChargeItemMappingDeletedEto eventData) => Record(eventData);

    private Task Record(object eventData)
    {
        // Guards the list against handler calls arriving at the same time.
        lock (Events)
        {
            Events.Add(eventData);
        }

        return Task.CompletedTask;
    }

    public void Dispose()
    {
        _serviceProvider.Dispose();
        // Pooled connections keep the SQLite file open, so they are released first to let
        // File.Delete succeed.
        Microsoft.Data.Sqlite.SqliteConnection.ClearAllPools();
        File.Delete(_databasePath);
    }
}
