/*
 * Drives the charge item service through serial numbering, account book mapping with its
 * distributed events, navigation properties, summaries and lookups. All tests in the class share
 * one fixture database, so each test uses its own category codes and names to keep its rows apart.
 * Event checks snapshot the fixture's event count before an action and inspect only what arrived
 * afterwards.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Volo.Abp;
using Volo.Abp.Application.Dtos;
using Volo.Abp.Domain.Entities;
using Volo.Abp.Domain.Repositories;
using Volo.Abp.Identity;
using Xunit;
using Zaltavan.FM.Accounts;
using Zaltavan.FM.Charges;
using Zaltavan.FM.Payments;
using Zaltavan.FM.Shared;

namespace Zaltavan.FM;

/// <summary>
/// Seeding helpers: account books are inserted straight through the repository, while categories
/// and payment methods go through their app services.
/// </summary>
internal static class ChargeArrangements
{
    public static async Task<Guid> Book(this FMTestFixture fixture, string name, bool active = true, int order = 0) =>
        (await fixture.Get<IRepository<AccountBook, Guid>>().InsertAsync(new AccountBook { Name = name, IsActive = active, DisplayOrder = order })).Id;

    /// <summary>
    /// The category name is "Cat " plus the code, which is what the list and lookup assertions
    /// later compare against.
    /// </summary>
    public static Task<ChargeCategoryDto> Category(this FMTestFixture fixture, string code, ChargeType type = ChargeType.Income) =>
        fixture.Get<IChargeCategoryAppService>().CreateAsync(new() { Name = "Cat " + code, Code = code, ChargeType = type });

    public static Task<PaymentMethodDto> PaymentMethod(this FMTestFixture fixture, string name) =>
        fixture.Get<IPaymentMethodAppService>().CreateAsync(new() { Name = name });
}

public class ChargeItemAppServiceTests(FMTestFixture fixture) : IClassFixture<FMTestFixture>
{
    private IChargeItemAppService Service => fixture.Get<IChargeItemAppService>();

    /// <summary>
    /// Reads the mapping rows for an item directly from the repository, giving the stored set of
    /// mapped books independent of any DTO.
    /// </summary>
    private async Task<List<Guid>> BookIds(Guid chargeItemId) =>
        (await fixture.Get<IRepository<AccountBookChargeItemMapping, Guid>>().GetQueryableAsync()).Where(x => x.ChargeItemId == chargeItemId).Select(x => x.AccountBookId).ToList();

    /// <summary>
    /// Created and deleted events are different types that both expose
    /// AccountBookChargeItemMappings, so the list is read through dynamic. The helper asserts there
    /// is exactly one mapping and returns its book.
    /// </summary>
    private static Guid OnlyBook(object eto) => Assert.Single((List<AccountBookChargeItemMapping>)((dynamic)eto).AccountBookChargeItemMappings).AccountBookId;

    [Fact]
    public async Task Create_numbers_by_category_and_maps_account_books()
    {
        var user = await fixture.CreateUserAsync("creator");
        FMTestFixture.SignIn(user);
        // With no category id, creation is rejected with this exact message.
        Assert.Equal("The charge category id is null", (await Assert.ThrowsAsync<UserFriendlyException>(() => Service.CreateAsync(new()))).Message);

        var category = await fixture.Category("CR");
        var books = new List<Guid> { await fixture.Book("Create 1"), await fixture.Book("Create 2") };
        // Remembers the event count so only events raised by the next create are inspected.
        var from = fixture.Events.Count;
        var first = await Service.CreateAsync(new() { Name = "First", ChargeCategoryId = category.Id, TransactionNumber = "TX-1", AccountBookIds = books });
        // The serial number is the category code followed by a four-digit counter starting at
        // 0001. The operator is the signed-in user.
        Assert.Equal(("CR0001", user.Id), (first.SerialNumber, first.OperatorId));
        // A single Created event carries one mapping per requested book, each marked as main.
        var mappings = Assert.IsType<AccountBookChargeItemMappingCreatedEto>(Assert.Single(fixture.Events.Skip(from))).AccountBookChargeItemMappings;
        Assert.All(mappings, x => Assert.True(x.IsMain && x.ChargeItemId == first.Id && books.Contains(x.AccountBookId)));
        // The strict equivalence check makes the stored books match the requested ones exactly,
        // with nothing extra.
        Assert.Equivalent(books, await BookIds(first.Id), true);
        Assert.Equal("First", (await Service.GetAsync(first.Id)).Name);
        Assert.Equal(first.Id, (await Service.GetByTransactionNumberAsync("TX-1")).Id);

        var second = await Service.CreateAsync(new() { ChargeCategoryId = category.Id });
        await Service.DeleteAsync(first.Id);
        // Deleting the item also removes its account book mappings.
        Assert.Empty(await BookIds(first.Id));
        var third = await Service.CreateAsync(new() { ChargeCategoryId = category.Id });
        // After CR0001 is deleted, the next item gets CR0003 rather than reusing a number.
        Assert.Equal(("CR0002", "CR0003"), (second.SerialNumber, third.SerialNumber));
    }

    [Fact]
    public async Task Update_renumbers_on_new_category_and_syncs_books()
    {
        var (a, b) = (await fixture.Category("UA"), await fixture.Category("UB"));
        var (b1, b2, b3) = (await fixture.Book("Update 1"), await fixture.Book("Update 2"), await fixture.Book("Update 3"));
        // The collection initializer adds to the DTO's existing AccountBookIds list rather than
        // replacing it.
        var item = await Service.CreateAsync(new() { ChargeCategoryId = a.Id, AccountBookIds = { b1, b2 } });

        var from = fixture.Events.Count;
        // Updating with the same category keeps the serial number. Changing books from b1,b2 to
        // b2,b3 adds b3, drops b1 and leaves b2 alone.
        Assert.Equal("UA0001", (await Service.UpdateAsync(item.Id, new() { ChargeCategoryId = a.Id, AccountBookIds = { b2, b3 } })).SerialNumber);
        Assert.Equivalent(new[] { b2, b3 }, await BookIds(item.Id), true);
        var events = fixture.Events.Skip(from).ToList();
        // The sync raises a Created event holding only b3 first, then a Deleted event holding only
        // b1. The kept b2 raises nothing.
        Assert.Equal((b3, b1), (OnlyBook(Assert.IsType<AccountBookChargeItemMappingCreatedEto>(events[0])), OnlyBook(Assert.IsType<AccountBookChargeItemMappingDeletedEto>(events[1]))));

        from = fixture.Events.Count;
        // Moving the item to category UB renumbers it as that category's first item, UB0001. With
        // no AccountBookIds the mappings for b2 and b3 are all removed.
        Assert.Equal("UB0001", (await Service.UpdateAsync(item.Id, new() { ChargeCategoryId = b.Id })).SerialNumber);
        Assert.Empty(await BookIds(item.Id));
        // Both removed mappings arrive together in one Deleted event.
        Assert.Equal(2, Assert.IsType<AccountBookChargeItemMappingDeletedEto>(Assert.Single(fixture.Events.Skip(from))).AccountBookChargeItemMappings.Count);
        // An empty category id is rejected on update as well as on create.
        await Assert.ThrowsAsync<UserFriendlyException>(() => Service.UpdateAsync(item.Id, new() { ChargeCategoryId = Guid.Empty }));
    }

    [Fact]
    public async Task List_fills_navigation_and_delete_drops_mapping()
    {
        // Eight distinct users let every person-related field resolve to a different user.
        var users = new List<IdentityUser>();
        for (var i = 0; i < 8; i++)
        {
            users.Add(await fixture.CreateUserAsync("nav" + i));
        }

        // users[0] creates the item, so it becomes both creator and operator.
        FMTestFixture.SignIn(users[0]);
        var (pm, category, book) = (await fixture.PaymentMethod("Nav cash"), await fixture.Category("NV"), await fixture.Book("Nav book"));
        var item = await Service.CreateAsync(new()
        {
            Name = "Nav item", ChargeCategoryId = category.Id, PaymentMethodId = pm.Id, PayerId = users[1].Id, PayeeId = users[2].Id, VerifierId = users[3].Id,
            CashierId = users[4].Id, ClerkId = users[5].Id, AccountingSupervisorId = users[6].Id, AccountBookIds = { book },
        });
        // A different user signs in and changes the entity through the repository so the modifier
        // differs from the creator.
        FMTestFixture.SignIn(users[7]);
        var repository = fixture.Get<IRepository<ChargeItem, Guid>>();
        var entity = await repository.GetAsync(item.Id);
        entity.Description = "modified";
        await repository.UpdateAsync(entity);

        var row = Assert.Single((await Service.GetListAsync(new() { Name = "Nav item" })).Items);
        Assert.Equal(("Nav cash", "Cat NV", "Nav book"), (row.PaymentMethod!.Name, row.ChargeCategory!.Name, Assert.Single(row.AccountBooks).Name));
        static IEnumerable<Guid> UserIds(ChargeItemWithNavigationPropertiesDto x) => new[] { x.Creator, x.OperatorUser, x.Payer, x.Payee, x.Verifier, x.Cashier, x.Clerk, x.AccountingSupervisor, x.Modifier }.Select(user => user!.Id);
        // Prepending users[0] gives nine ids: creator and operator (both users[0]), then users[1]
        // to users[6] for the six role fields, then users[7] as modifier. This matches the order
        // UserIds reads them.
        Assert.Equal(users.Prepend(users[0]).Select(x => x.Id), UserIds(row));
        var single = await Service.GetWithNavigationPropertiesAsync(item.Id);
        Assert.Equal("Cat NV", single.ChargeCategory!.Name);
        // Fetching a single item must resolve the same nine users as the list row.
        Assert.Equal(UserIds(row), UserIds(single));

        var from = fixture.Events.Count;
        await Service.DeleteAsync(item.Id);
        await Assert.ThrowsAsync<EntityNotFoundException>(() => Service.GetAsync(item.Id));
        Assert.Empty(await BookIds(item.Id));
        // The single Deleted event carries the item's one book mapping.
        Assert.Equal(book, OnlyBook(Assert.IsType<AccountBookChargeItemMappingDeletedEto>(Assert.Single(fixture.Events.Skip(from)))));
    }

    [Fact]
    public async Task Summary_totals_by_type_payment_method_and_category()
    {
        var (pm, income, expense) = (await fixture.PaymentMethod("Sum card"), await fixture.Category("SI"), await fixture.Category("SE", ChargeType.Expenditure));
        // Three items: income accrued 100 actual 80, income 50/50, and expenditure 30/30.
        foreach (var (type, category, accrued, actual) in new[] { (ChargeType.Income, income, 100m, 80m), (ChargeType.Income, income, 50m, 50m), (ChargeType.Expenditure, expense, 30m, 30m) })
        {
            await Service.CreateAsync(new() { Name = "Sum item", ChargeType = type, ChargeCategoryId = category.Id, PaymentMethodId = pm.Id, Accrued = accrued, Actual = actual });
        }

        // SkipCount 2 would leave one item on a page, yet the totals below cover all three items.
        // Without a ChargeType filter the two subtotals come back as 0.
        var all = await Service.GetSummaryAsync(new() { Name = "Sum item", SkipCount = 2 });
        // Revenue sums income actuals, 80 + 50 = 130. Expense is 30, and BalanceDue is 130 − 30 =
        // 100.
        Assert.Equal((0m, 0m, 130m, 30m, 100m), (all.AccruedSubTotal, all.ActualSubTotal, all.Revenue, all.Expense, all.BalanceDue));
        // Per payment method: all three items total 160 (130 + 30), income has 2 items totalling
        // 130, and expenditure has 1 item totalling 30.
        Assert.Equal(new[] { (pm.Id, 3, 160m), (pm.Id, 2, 130m), (pm.Id, 1, 30m) },
            new[] { all.AllPaymentMethodCounts, all.IncomePaymentMethodCounts, all.ExpenditurePaymentMethodCounts }.Select(x => Assert.Single(x)).Select(x => (x.PaymentMethod.Id, x.Count, x.Amount)));
        Assert.Equal(new[] { (income.Id, 2, 130m), (expense.Id, 1, 30m) },
            new[] { all.IncomeChargeCategoryAmounts, all.ExpenditureChargeCategoryAmounts }.Select(x => Assert.Single(x)).Select(x => (x.ChargeCategory.Id, x.ChargeItemCount, x.Amount)));

        var incomeOnly = await Service.GetSummaryAsync(new() { Name = "Sum item", ChargeType = ChargeType.Income });
        // Filtering to income gives accrued 100 + 50 = 150 and actual 80 + 50 = 130.
        Assert.Equal((150m, 130m), (incomeOnly.AccruedSubTotal, incomeOnly.ActualSubTotal));
    }

    [Fact]
    public async Task Lookups_filter_by_type_and_active_books()
    {
        await fixture.PaymentMethod("Look wallet");
        await fixture.Category("LkIn");
        await fixture.Category("LkOut", ChargeType.Expenditure);
        await fixture.Book("Look B", order: 2);
        await fixture.Book("Look A", order: 1);
        await fixture.Book("Look C", active: false);
        await fixture.CreateUserAsync("look.user", "Lk", "Zed");

        static string?[] Names<T>(PagedResultDto<LookupDto<T>> result) => result.Items.Select(x => x.DisplayName).ToArray();
        // Other payment methods in this class's database, such as "Nav cash", do not contain
        // "Look".
        Assert.Equal(new[] { "Look wallet" }, Names(await Service.GetPaymentMethodLookupAsync(new() { Filter = "Look" })));
        // "Lk" matches both the LkIn and LkOut categories.
        Assert.Equal(2, (await Service.GetChargeCategoryLookupAsync(new() { Filter = "Lk" })).TotalCount);
        // ChargeTypeId 2 keeps only the expenditure category.
        Assert.Equal(new[] { "Cat LkOut" }, Names(await Service.GetChargeCategoryLookupAsync(new() { Filter = "Lk", ChargeTypeId = 2 })));
        // The inactive Look C is left out. Look A comes before Look B even though B was inserted
        // first.
        Assert.Equal(new[] { "Look A", "Look B" }, Names(await Service.GetAccountBookLookupAsync(new() { Filter = "Look" })));
        // The user display name is surname then name, then the user name in parentheses, and the
        // filter matches the joined "ZedLk".
        Assert.Equal(new[] { "ZedLk (look.user)" }, Names(await Service.GetUserLookupAsync(new() { Filter = "ZedLk" })));
    }
}
