using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Volo.Abp;
using Volo.Abp.Domain.Entities;
using Volo.Abp.Domain.Repositories;
using Volo.Abp.Identity;
using Xunit;
using Zaltavan.FM.Charges;

namespace Zaltavan.FM;

/// <summary>
/// Charge items are inserted straight through the generic repository. Tests here go through the
/// mapping app service only for mappings.
/// </summary>
public class AccountBookChargeItemMappingsAppServiceTests(FMTestFixture fixture) : IClassFixture<FMTestFixture>
{
    private IAccountBookChargeItemMappingsAppService Service => fixture.Get<IAccountBookChargeItemMappingsAppService>();

    /// <summary>
    /// set runs before the insert, so the fields it assigns are stored with the item.
    /// </summary>
    private Task<ChargeItem> Item(string name, Action<ChargeItem>? set = null)
    {
        var item = new ChargeItem { Name = name };
        set?.Invoke(item);
        return fixture.Get<IRepository<ChargeItem, Guid>>().InsertAsync(item);
    }

    [Fact]
    public async Task Create_update_get_delete_check_input_and_publish()
    {
        var (b1, b2, item) = (await fixture.Book("Crud 1"), await fixture.Book("Crud 2"), await Item("Crud item"));
        // Returns the message of the UserFriendlyException the call must throw. Any other outcome
        // fails the test.
        async Task<string> Refused(Func<IAccountBookChargeItemMappingsAppService, Task> call) => (await Assert.ThrowsAsync<UserFriendlyException>(() => call(Service))).Message;
        const string existed = "The charge item is already in this account book.";
        // Each missing id gives its own required-field message.
        Assert.Equal("The Account book field is required.", await Refused(s => s.CreateAsync(new() { ChargeItemId = item.Id })));
        Assert.Equal("The Charge item field is required.", await Refused(s => s.CreateAsync(new() { AccountBookId = b1 })));

        // Events build up on the shared fixture, so only the events raised after this point are
        // checked.
        var from = fixture.Events.Count;
        var mapping = await Service.CreateAsync(new() { AccountBookId = b1, ChargeItemId = item.Id, IsMain = true, DisplayOrder = 3 });
        // Pairing the same book and item a second time is refused.
        Assert.Equal(existed, await Refused(s => s.CreateAsync(new() { AccountBookId = b1, ChargeItemId = item.Id })));
        // Moving the mapping to b2 frees b1 for the same item, which is why "other" can be created
        // below.
        await Service.UpdateAsync(mapping.Id, new() { AccountBookId = b2, ChargeItemId = item.Id, DisplayOrder = 4 });
        await Service.UpdateAsync(mapping.Id, new() { AccountBookId = b2, ChargeItemId = item.Id, DisplayOrder = 5 });
        Assert.Equal("The Account book field is required.", await Refused(s => s.UpdateAsync(mapping.Id, new() { ChargeItemId = item.Id })));
        Assert.Equal("The Charge item field is required.", await Refused(s => s.UpdateAsync(mapping.Id, new() { AccountBookId = b1 })));
        var other = await Service.CreateAsync(new() { AccountBookId = b1, ChargeItemId = item.Id });
        // Refused because the first mapping already pairs b2 with this item.
        Assert.Equal(existed, await Refused(s => s.UpdateAsync(other.Id, new() { AccountBookId = b2, ChargeItemId = item.Id })));

        var got = await Service.GetAsync(mapping.Id);
        // IsMain becomes false because the update DTOs leave it unset. DisplayOrder keeps the last
        // update's value of 5.
        Assert.Equal((b2, false, 5), (got.AccountBookId, got.IsMain, got.DisplayOrder));
        var navigation = await Service.GetWithNavigationPropertiesAsync(mapping.Id);
        Assert.Equal(("Crud 2", "Crud item"), (navigation.AccountBook!.Name, navigation.ChargeItem!.Name));

        await Service.DeleteAsync(mapping.Id);
        await Assert.ThrowsAsync<EntityNotFoundException>(() => Service.GetAsync(mapping.Id));
        var events = fixture.Events.Skip(from).ToList();
        // Name[28..] strips the 28 characters of "AccountBookChargeItemMapping" from the type
        // name, leaving the suffix. The refused calls add no events.
        Assert.Equal(new[] { "CreatedEto", "UpdatedEto", "UpdatedEto", "CreatedEto", "DeletedEto" }, events.Select(x => x.GetType().Name[28..]));
        // Each event carries a list holding exactly one mapping. dynamic reads that list without
        // naming the event type.
        Assert.Equal(new[] { mapping.Id, mapping.Id, mapping.Id, other.Id, mapping.Id }, events.Select(x => Assert.Single((List<AccountBookChargeItemMapping>)((dynamic)x).AccountBookChargeItemMappings).Id));
    }

    [Fact]
    public async Task List_and_summary_of_a_book()
    {
        var users = new List<IdentityUser>();
        for (var i = 0; i < 7; i++)
        {
            users.Add(await fixture.CreateUserAsync("list" + i));
        }

        var (pm, income, expense) = (await fixture.PaymentMethod("List cash"), await fixture.Category("LI"), await fixture.Category("LO", ChargeType.Expenditure));
        var book = await fixture.Book("List book");
        var sale = await Item("Sale", x =>
        {
            (x.ChargeType, x.Accrued, x.Actual, x.ChargeCategoryId, x.PaymentMethodId) = (ChargeType.Income, 100m, 80m, income.Id, pm.Id);
            (x.PayerId, x.PayeeId, x.OperatorId, x.VerifierId, x.CashierId, x.ClerkId, x.AccountingSupervisorId) = (users[0].Id, users[1].Id, users[2].Id, users[3].Id, users[4].Id, users[5].Id, users[6].Id);
        });
        var cost = await Item("Cost", x => (x.ChargeType, x.Accrued, x.Actual, x.ChargeCategoryId, x.PaymentMethodId) = (ChargeType.Expenditure, 40m, 40m, expense.Id, pm.Id));
        await Service.CreateAsync(new() { AccountBookId = book, ChargeItemId = sale.Id, DisplayOrder = 1 });
        await Service.CreateAsync(new() { AccountBookId = book, ChargeItemId = cost.Id, DisplayOrder = 2 });

        var list = await Service.GetListAsync(new() { AccountBookId = book });
        Assert.Equal(2, list.TotalCount);
        // With no sorting given, DisplayOrder ascending puts Sale (1) before Cost (2).
        Assert.Equal(new[] { "Sale", "Cost" }, list.Items.Select(x => x.ChargeItem!.Name));
        var row = list.Items[0];
        Assert.Equal(("List book", "Cat LI", "List cash"), (row.AccountBook!.Name, row.ChargeCategory!.Name, row.PaymentMethod!.Name));
        // The seven users fill payer, payee, operator, verifier, cashier, clerk and accounting
        // supervisor, in that order.
        Assert.Equal(users.Select(x => x.Id), new[] { row.Payer, row.Payee, row.OperatorUser, row.Verifier, row.Cashier, row.Clerk, row.AccountingSupervisor }.Select(x => x!.Id));
        var costs = await Service.GetListAsync(new() { AccountBookId = book, ChargeType = ChargeType.Expenditure });
        Assert.Equal((1L, "Cost"), (costs.TotalCount, Assert.Single(costs.Items).ChargeItem!.Name));

        // Skipping 1 and taking 1 leaves only Cost, an expenditure, on the page, and both
        // subtotals are 0. Revenue 80 and Expense 40 still cover both items, and BalanceDue is 80
        // − 40 = 40.
        var summary = await Service.GetSummaryAsync(new() { AccountBookId = book, SkipCount = 1, MaxResultCount = 1 });
        Assert.Equal((0m, 0m, 80m, 40m, 40m), (summary.AccruedSubTotal, summary.ActualSubTotal, summary.Revenue, summary.Expense, summary.BalanceDue));
        var cash = Assert.Single(summary.AllPaymentMethodCounts);
        // The payment method totals cover both items: count 2, amount 80 + 40 = 120 from Actual.
        Assert.Equal((2, 120m), (cash.Count, cash.Amount));
        // Category amounts use Actual: 80 for Sale under income and 40 for Cost under expenditure.
        Assert.Equal(new[] { (income.Id, 1, 80m), (expense.Id, 1, 40m) },
            new[] { summary.IncomeChargeCategoryAmounts, summary.ExpenditureChargeCategoryAmounts }.Select(x => Assert.Single(x)).Select(x => (x.ChargeCategory.Id, x.ChargeItemCount, x.Amount)));
        var incomeOnly = await Service.GetSummaryAsync(new() { AccountBookId = book, ChargeType = ChargeType.Income });
        // The income filter leaves only Sale, with accrued 100 and actual 80.
        Assert.Equal((100m, 80m), (incomeOnly.AccruedSubTotal, incomeOnly.ActualSubTotal));
    }

    [Fact]
    public async Task Lookups_find_books_and_items()
    {
        // Single holds only while no other test in this class creates a book or item whose name
        // contains "Lookup".
        var book = await fixture.Book("Lookup book", false);
        await Item("Lookup item");
        Assert.Equal(book, Assert.Single((await Service.GetAccountBookLookupAsync(new() { Filter = "Lookup" })).Items).Id);
        Assert.Equal("Lookup item", Assert.Single((await Service.GetChargeItemLookupAsync(new() { Filter = "Lookup" })).Items).DisplayName);
    }
}
