/*
 * Runs the charge category service through one full life cycle against the fixture's database. It
 * creates three categories, updates one and reads it back. It checks list filtering by text, type,
 * active flag and display order range, then paging, and finally expects not-found after a delete.
 */
using System.Linq;
using System.Threading.Tasks;
using Volo.Abp.Domain.Entities;
using Xunit;
using Zaltavan.FM.Charges;

namespace Zaltavan.FM;

public class ChargeCategoryAppServiceTests(FMTestFixture fixture) : IClassFixture<FMTestFixture>
{
    private IChargeCategoryAppService Service => fixture.Get<IChargeCategoryAppService>();

    [Fact]
    public async Task Create_update_get_list_with_filters_and_delete()
    {
        var rent = await Service.CreateAsync(new() { Name = "Rent", Code = "RT", Description = "monthly", ChargeType = ChargeType.Income, DisplayOrder = 5, IsActive = true });
        var fuel = await Service.CreateAsync(new() { Name = "Fuel", ChargeType = ChargeType.Expenditure, DisplayOrder = 9, IsActive = true });
        await Service.CreateAsync(new() { Name = "Old fuel", ChargeType = ChargeType.Expenditure, DisplayOrder = 7 });

        // Only the alias and the display order change here (Fuel goes from 9 to 8), so the next
        // read shows whether the update stuck.
        await Service.UpdateAsync(fuel.Id, new() { Name = "Fuel", Alias = "Petrol", ChargeType = ChargeType.Expenditure, DisplayOrder = 8, IsActive = true });
        var got = await Service.GetAsync(fuel.Id);
        Assert.Equal(("Petrol", 8, ChargeType.Expenditure), (got.Alias, got.DisplayOrder, got.ChargeType));

        async Task<string?[]> Names(GetChargeCategoriesInput input) => (await Service.GetListAsync(input)).Items.Select(x => x.Name).ToArray();
        // "month" matches only Rent's description "monthly", so the filter text also searches
        // descriptions.
        Assert.Equal(new[] { "Rent" }, await Names(new() { FilterText = "month" }));
        // "Old fuel" was created without IsActive and is left out by the active filter.
        Assert.Equal(new[] { "Fuel" }, await Names(new() { ChargeType = ChargeType.Expenditure, IsActive = true }));
        // The range 7 to 8 excludes Rent (5) and keeps Old fuel (7) and the updated Fuel (8). They
        // come back in the reverse of their creation order.
        Assert.Equal(new[] { "Old fuel", "Fuel" }, await Names(new() { DisplayOrderMin = 7, DisplayOrderMax = 8 }));
        // Two expenditure categories exist, so skipping one with a page size of one leaves only
        // Fuel, while TotalCount still reports 2.
        var page = await Service.GetListAsync(new() { ChargeType = ChargeType.Expenditure, SkipCount = 1, MaxResultCount = 1 });
        Assert.Equal((2L, "Fuel"), (page.TotalCount, Assert.Single(page.Items).Name));

        await Service.DeleteAsync(rent.Id);
        await Assert.ThrowsAsync<EntityNotFoundException>(() => Service.GetAsync(rent.Id));
    }
}
