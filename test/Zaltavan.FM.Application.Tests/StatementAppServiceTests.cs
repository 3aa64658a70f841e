/*
 * Runs the statement service through create, update, get, filtered and sorted listing and delete.
 * It also checks that recording a check result stamps the checking time from the local clock and
 * stores the result and remark so they can be filtered.
 */
using System;
using System.Threading.Tasks;
using Volo.Abp.Domain.Entities;
using Xunit;
using Zaltavan.FM.Accounts;

namespace Zaltavan.FM;

public class StatementAppServiceTests : IClassFixture<FMTestFixture>
{
    private readonly FMTestFixture _fixture;

    public StatementAppServiceTests(FMTestFixture fixture)
    {
        _fixture = fixture;
    }

    private IStatementAppService Service => _fixture.Get<IStatementAppService>();

    /// <summary>
    /// Every statement falls in May 2024 on the given day, covering the whole month, with a
    /// description of its name plus " note".
    /// </summary>
    private Task<StatementDto> Create(string name, decimal balance, int type, int day) => Service.CreateAsync(new StatementCreateDto
    {
        Name = name, Description = name + " note", Balance = balance, StatementType = type, StatementDate = new DateTime(2024, 5, day), BeginTime = new DateTime(2024, 5, 1), EndTime = new DateTime(2024, 5, 31)
    });

    [Fact]
    public async Task Create_update_get_list_with_filters_and_delete_statements()
    {
        var first = await Create("StA", 10m, 1, 1);
        var second = await Create("StB", 20m, 2, 2);
        var third = await Create("StC", 30m, 2, 3);

        // The update renames the first statement, sets a currency and moves it to type 2.
        await Service.UpdateAsync(first.Id, new StatementUpdateDto { Name = "StA2", Description = "StA2 note", Currency = "CNY", Balance = 10m, StatementType = 2, StatementDate = first.StatementDate });
        var read = await Service.GetAsync(first.Id);
        Assert.Equal(("StA2", "CNY", 2), (read.Name, read.Currency, read.StatementType));

        // Type 2 with a balance of 10 to 20 keeps the updated first (10) and second (20) and drops
        // third (30). Sorting by balance descending puts second first.
        var page = await Service.GetListAsync(new GetStatementsInput { FilterText = "St", StatementType = 2, BalanceMin = 10m, BalanceMax = 20m, StatementDateMin = first.StatementDate, Sorting = "Balance desc" });
        Assert.Equal(new[] { second.Id, first.Id }, new[] { page.Items[0].Id, page.Items[1].Id });
        Assert.Equal(2, page.TotalCount);
        // Filter text also matches descriptions, so "StC note" finds only the third statement.
        Assert.Equal(third.Id, Assert.Single((await Service.GetListAsync(new GetStatementsInput { FilterText = "StC note" })).Items).Id);

        await Service.DeleteAsync(second.Id);
        await Assert.ThrowsAsync<EntityNotFoundException>(() => Service.GetAsync(second.Id));
    }

    [Fact]
    public async Task UpdateResult_sets_result_remark_and_checking_time_from_clock()
    {
        var statement = await Create("Checked", 5m, 1, 9);
        // Captured from the local clock, so the checking time must fall between this and the
        // moment after the call.
        var before = DateTime.Now;

        var checkedStatement = await Service.UpdateResultAsync(statement.Id, new StatementUpdateResultDto { StatementResult = 3, ResultRemark = "matches bank" });

        Assert.InRange(checkedStatement.CheckingDateTime!.Value, before, DateTime.Now);
        // The remark filter matches a part of the text, "bank" within "matches bank".
        var read = Assert.Single((await Service.GetListAsync(new GetStatementsInput { StatementResult = 3, ResultRemark = "bank" })).Items);
        Assert.Equal((statement.Id, "matches bank", checkedStatement.CheckingDateTime), (read.Id, read.ResultRemark, read.CheckingDateTime));
    }
}
