/*
 * Runs the payment method service through create, update, get, filtering by text, fee range,
 * percentage flag and display order, then paging and delete.
 */
using System.Linq;
using System.Threading.Tasks;
using Volo.Abp.Domain.Entities;
using Xunit;
using Zaltavan.FM.Payments;

namespace Zaltavan.FM;

public class PaymentMethodAppServiceTests(FMTestFixture fixture) : IClassFixture<FMTestFixture>
{
    private IPaymentMethodAppService Service => fixture.Get<IPaymentMethodAppService>();

    [Fact]
    public async Task Create_update_get_list_with_filters_and_delete()
    {
        var cash = await Service.CreateAsync(new() { Name = "Cash", Description = "notes and coins", DisplayOrder = 1, IsActive = true });
        var card = await Service.CreateAsync(new() { Name = "Card", AdditionalFee = 2m, DisplayOrder = 2 });
        await Service.CreateAsync(new() { Name = "Wire", AdditionalFee = 5m, AdditionalFeeByPercentage = true, DisplayOrder = 3, IsActive = true });

        // The update raises Card's fee from 2 to 3 and marks it active.
        await Service.UpdateAsync(card.Id, new() { Name = "Card", Alias = "Visa", AdditionalFee = 3m, DisplayOrder = 2, IsActive = true });
        var got = await Service.GetAsync(card.Id);
        Assert.Equal(("Visa", 3m, true), (got.Alias, got.AdditionalFee, got.IsActive));

        async Task<string?[]> Names(GetPaymentMethodsInput input) => (await Service.GetListAsync(input)).Items.Select(x => x.Name).ToArray();
        Assert.Equal(new[] { "Cash" }, await Names(new() { FilterText = "coins" }));
        // The fee range 3 to 5 with the active flag keeps Card (3) and Wire (5) and drops Cash.
        Assert.Equal(new[] { "Card", "Wire" }, await Names(new() { AdditionalFeeMin = 3m, AdditionalFeeMax = 5m, IsActive = true }));
        // Only Wire charges its fee by percentage at display order 3.
        Assert.Equal(new[] { "Wire" }, await Names(new() { AdditionalFeeByPercentage = true, DisplayOrderMin = 3, DisplayOrderMax = 3 }));
        // Cash, Card and Wire are all active, so the total is 3, and skipping one leaves Card.
        var page = await Service.GetListAsync(new() { IsActive = true, SkipCount = 1, MaxResultCount = 1 });
        Assert.Equal((3L, "Card"), (page.TotalCount, Assert.Single(page.Items).Name));

        await Service.DeleteAsync(cash.Id);
        await Assert.ThrowsAsync<EntityNotFoundException>(() => Service.GetAsync(cash.Id));
    }
}
