/*
 * Tests the statement item application service through a shared fixture. One test covers create,
 * update, get, filtered listing, delete and the payment method lookup. The other checks summary
 * totals and the breakdowns by payment method and charge category. Helpers insert payment methods
 * and charge categories directly through repositories and return their generated ids. Each test
 * puts its items under a new statement id and filters by it.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Volo.Abp.Domain.Entities;
using Volo.Abp.Domain.Repositories;
using Xunit;
using Zaltavan.FM.Accounts;
using Zaltavan.FM.Charges;
using Zaltavan.FM.Payments;
using Zaltavan.FM.Shared;

namespace Zaltavan.FM;

/// <summary>
/// xUnit gives every test in this class the same fixture instance, so data inserted by one test
/// stays visible to the other.
/// </summary>
public class StatementItemAppServiceTests : IClassFixture<FMTestFixture>
{
    private readonly FMTestFixture _fixture;

    public StatementItemAppServiceTests(FMTestFixture fixture)
    {
        _fixture = fixture;
    }

    private IStatementItemAppService Service => _fixture.Get<IStatementItemAppService>();

    private async Task<Guid> Method(string name, int order) => (await _fixture.Get<IRepository<PaymentMethod, Guid>>().InsertAsync(new PaymentMethod { Name = name, DisplayOrder = order })).Id;

    /// <summary>
    /// The category's name is the enum value's text, so the income and expenditure categories get
    /// different names.
    /// </summary>
    private async Task<Guid> Category(ChargeType type) => (await _fixture.Get<IRepository<ChargeCategory, Guid>>().InsertAsync(new ChargeCategory { Name = type.ToString(), ChargeType = type })).Id;

    private Task<StatementItemDto> Item(Guid statementId, Guid method, Guid category, decimal? debit, decimal? credit) => Service.CreateAsync(new StatementItemCreateDto
    {
        StatementId = statementId, TransactionMethodId = method, VoucherCategoryId = category, DebitAmount = debit, CreditAmount = credit
    });

    [Fact]
    public async Task Create_update_get_list_with_operator_delete_and_payment_method_lookup()
    {
        var clerk = await _fixture.CreateUserAsync("clerk", "Bo", "Xu");
        var method = await Method("Alipay", 1);
        var statementId = Guid.NewGuid();
        var item = await Service.CreateAsync(new StatementItemCreateDto { StatementId = statementId, Summary = "rent", DebitAmount = 8m, TransactionOperatorId = clerk.Id });
        // This item has no amounts and no operator; it exists only to be deleted later.
        var other = await Service.CreateAsync(new StatementItemCreateDto { StatementId = statementId, Summary = "fee" });

        // The update sets the payment method and restates the operator, so the navigation read
        // below can resolve both.
        await Service.UpdateAsync(item.Id, new StatementItemUpdateDto { StatementId = statementId, Summary = "rent May", DebitAmount = 9m, TransactionMethodId = method, TransactionOperatorId = clerk.Id });
        var read = await Service.GetAsync(item.Id);
        Assert.Equal(("rent May", 9m), (read.Summary, read.DebitAmount));
        var withNavigation = await Service.GetWithNavigationPropertiesAsync(item.Id);
        Assert.Equal((method, "clerk"), (withNavigation.StatementItem.TransactionMethodId, withNavigation.TransactionOperator!.UserName));

        // Every filter must match: "rent" is contained in "rent May", and the debit of 9 meets the
        // minimum. That leaves one result.
        var list = await Service.GetListAsync(new GetStatementItemsInput { StatementId = statementId, FilterText = "rent", TransactionMethodId = method, DebitAmountMin = 9m });
        Assert.Equal(1, list.TotalCount);
        Assert.Equal("clerk", Assert.Single(list.Items).TransactionOperator!.UserName);

        await Service.DeleteAsync(other.Id);
        // A deleted item can no longer be fetched, and the list for the statement drops from two
        // items to one.
        await Assert.ThrowsAsync<EntityNotFoundException>(() => Service.GetAsync(other.Id));
        Assert.Equal(1, (await Service.GetListAsync(new GetStatementItemsInput { StatementId = statementId })).TotalCount);

        // "lipa" is only a substring of "Alipay", so the lookup matches anywhere within the name.
        var lookup = await Service.GetPaymentMethodLookupAsync(new LookupRequestDto { Filter = "lipa" });
        Assert.Equal((method, "Alipay"), (Assert.Single(lookup.Items).Id, lookup.Items[0].DisplayName));
    }

    [Fact]
    public async Task Summary_totals_and_counts_per_payment_method_and_category()
    {
        var (cash, card) = (await Method("Cash", 1), await Method("Card", 2));
        var (income, expense) = (await Category(ChargeType.Income), await Category(ChargeType.Expenditure));
        var statementId = Guid.NewGuid();
        await Item(statementId, cash, income, 100m, null);
        await Item(statementId, cash, expense, null, 30m);
        await Item(statementId, card, income, 50m, 0m);

        // SkipCount is 2, yet the totals below cover all three items, so the summary does not page
        // its input.
        var summary = await Service.GetSummaryAsync(new GetStatementItemsInput { StatementId = statementId, SkipCount = 2 });

        // Debits are 100 + 50 = 150 and credits are 30 + 0 = 30. The balance due is debit minus
        // credit: 150 - 30 = 120.
        Assert.Equal((150m, 30m, 120m), (summary.DebitAmount, summary.CreditAmount, summary.BalanceDue));
        // The per-method amount adds debit and credit: cash has 100 + 30 = 130 over two items. The
        // order asserted is cash, then card.
        Assert.Equal(new[] { (cash, 2, 130m), (card, 1, 50m) }, summary.AllPaymentMethodCounts.Select(x => (x.PaymentMethod.Id, x.Count, x.Amount)));
        Assert.Equal(new[] { (cash, 1, 100m), (card, 1, 50m) }, summary.IncomePaymentMethodCounts.Select(x => (x.PaymentMethod.Id, x.Count, x.Amount)));
        Assert.Equal(new[] { (cash, 1, 30m) }, summary.ExpenditurePaymentMethodCounts.Select(x => (x.PaymentMethod.Id, x.Count, x.Amount)));
        // Both income items fall into one category row: 2 items, 100 + 50 = 150.
        Assert.Equal(new[] { (income, 2, 150m) }, summary.IncomeChargeCategoryAmounts.Select(x => (x.ChargeCategory.Id, x.ChargeItemCount, x.Amount)));
        Assert.Equal(new[] { (expense, 1, 30m) }, summary.ExpenditureChargeCategoryAmounts.Select(x => (x.ChargeCategory.Id, x.ChargeItemCount, x.Amount)));
    }
}
