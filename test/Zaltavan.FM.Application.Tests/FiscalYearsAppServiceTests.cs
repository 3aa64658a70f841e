/*
 * Runs the fiscal year service through create, update, get, filtered listing and delete, with one
 * calendar-year helper building the inputs.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Volo.Abp.Domain.Entities;
using Xunit;
using Zaltavan.FM.FiscalYears;

namespace Zaltavan.FM;

public class FiscalYearsAppServiceTests(FMTestFixture fixture) : IClassFixture<FMTestFixture>
{
    private IFiscalYearsAppService Service => fixture.Get<IFiscalYearsAppService>();

    /// <summary>
    /// Builds a year running from 1 January to 31 December, named FY and coded C plus the year.
    /// </summary>
    private static FiscalYearCreateDto Year(int year, bool isActive = true) =>
        new() { Name = $"FY{year}", Code = $"C{year}", StartDate = new DateTime(year, 1, 1), EndDate = new DateTime(year, 12, 31), IsActive = isActive };

    [Fact]
    public async Task Create_update_get_list_with_filters_and_delete()
    {
        var y2023 = await Service.CreateAsync(Year(2023));
        var y2024 = await Service.CreateAsync(Year(2024, false));
        await Service.CreateAsync(Year(2025));

        await Service.UpdateAsync(y2024.Id, new() { Name = "FY2024", Alias = "Leap", Code = "C2024", StartDate = new DateTime(2024, 1, 1), EndDate = new DateTime(2024, 12, 31), IsActive = true });
        var got = await Service.GetAsync(y2024.Id);
        // The update turned the inactive 2024 year active and gave it an alias.
        Assert.Equal(("Leap", true, new DateTime(2024, 12, 31)), (got.Alias, got.IsActive, got.EndDate));

        async Task<string?[]> Names(GetFiscalYearsInput input) => (await Service.GetListAsync(input)).Items.Select(x => x.Name).ToArray();
        // After the update all three years are active, listed newest first.
        Assert.Equal(new[] { "FY2025", "FY2024", "FY2023" }, await Names(new() { IsActive = true }));
        // Filter text matches the code.
        Assert.Equal(new[] { "FY2023" }, await Names(new() { FilterText = "C2023" }));
        // A start on or after 2024-01-01 and an end by 2025-12-31 keep 2024 and 2025.
        Assert.Equal(new[] { "FY2025", "FY2024" }, await Names(new() { StartDateMin = new DateTime(2024, 1, 1), EndDateMax = new DateTime(2025, 12, 31) }));
        // Both bounds are inclusive: 2024 starts exactly on StartDateMax and 2023 ends exactly on
        // EndDateMin, and both are kept.
        Assert.Equal(new[] { "FY2024", "FY2023" }, await Names(new() { StartDateMax = new DateTime(2024, 1, 1), EndDateMin = new DateTime(2023, 12, 31) }));

        await Service.DeleteAsync(y2023.Id);
        await Assert.ThrowsAsync<EntityNotFoundException>(() => Service.GetAsync(y2023.Id));
    }
}
