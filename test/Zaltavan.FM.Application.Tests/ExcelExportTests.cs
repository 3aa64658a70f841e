/*
 * Checks that charge item exports, both the direct list and the account-book mapping list, write
 * one xlsx sheet with a fixed header and formatted row into the distributed byte cache, keyed by
 * the returned file token. It also checks that the temp file service hands that file back as bytes
 * or as a stream, and raises not-found without the token.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using OfficeOpenXml;
using Volo.Abp.Caching;
using Volo.Abp.Domain.Entities;
using Xunit;
using Zaltavan.FM.Payments;
using Zaltavan.FM.Shared;
using Zaltavan.FM.Storage;

namespace Zaltavan.FM.Charges;

public class ExcelExportTests : IClassFixture<FMTestFixture>
{
    /// <summary>
    /// MIME type for an xlsx workbook, expected on every export and download.
    /// </summary>
    private const string Xlsx = "application/vnd.openxmlformats-officedocument.spreadsheetml.sheet";
    private readonly FMTestFixture _fixture;

    public ExcelExportTests(FMTestFixture fixture) => _fixture = fixture;

    /// <summary>
    /// Opens the first worksheet of a workbook read from the stream.
    /// </summary>
    private static ExcelWorksheet Sheet(Stream stream) => new ExcelPackage(stream).Workbook.Worksheets.First();

    [Fact]
    public async Task Charge_items_export_to_the_temp_file_cache()
    {
        // The user's name is Ming and surname Li, which the Operator column later shows as
        // "LiMing".
        FMTestFixture.SignIn(await _fixture.CreateUserAsync("exporter", "Ming", "Li"));
        var category = await _fixture.Get<IChargeCategoryAppService>().CreateAsync(new ChargeCategoryCreateDto { DisplayName = "Rent", Code = "XR", ChargeType = ChargeType.Expenditure });
        var cash = await _fixture.Get<IPaymentMethodAppService>().CreateAsync(new PaymentMethodCreateDto { DisplayName = "Cash" });
        // The book id is random and never inserted as an AccountBook, yet the mapping export still
        // finds the item through it.
        var book = Guid.NewGuid();
        await _fixture.Get<IChargeItemAppService>().CreateAsync(new ChargeItemCreateDto
        {
            Name = "Export", ChargeType = ChargeType.Expenditure, ChargeDate = new DateTime(2024, 3, 5), Accrued = 1234.5m, Actual = 1000m,
            ChargeCategoryId = category.Id, PaymentMethodId = cash.Id, AccountBookIds = { book }
        });

        // Both exports pass SkipCount 1 and still contain the one matching item.
        var files = new[]
        {
            await _fixture.Get<IChargeItemAppService>().GetListToExcelAsync(new GetChargeItemsInput { Name = "Export", SkipCount = 1 }),
            await _fixture.Get<IAccountBookChargeItemMappingsAppService>().GetListToExcelAsync(new GetAccountBookChargeItemMappingsInput { AccountBookId = book, SkipCount = 1 })
        };
        foreach (var file in files)
        {
            Assert.StartsWith("charge-items-", file.FileName);
            Assert.Equal(Xlsx, file.FileType);
            // The file token is the cache key under which the workbook bytes were stored.
            var sheet = Sheet(new MemoryStream((await _fixture.Get<IDistributedCache<byte[]>>().GetAsync(file.FileToken!))!));
            Assert.Equal("Charge items", sheet.Name);
            Assert.Equal(
                new object[] { "Serial number", "Name", "Charge type", "Charge category", "Charge date", "Accrued", "Actual", "Payment method", "Creation time", "Operator" },
                Enumerable.Range(1, 10).Select(c => sheet.Cells[1, c].Value));
            // Columns 5 (charge date) and 9 (creation time) are checked separately. Amounts are
            // text formatted with "N2" in the current culture.
            Assert.Equal(
                new object[] { "XR0001", "Export", "Expenditure", "Rent", 1234.5m.ToString("N2"), 1000m.ToString("N2"), "Cash", "LiMing" },
                new[] { 1, 2, 3, 4, 6, 7, 8, 10 }.Select(c => sheet.Cells[2, c].Value));
            Assert.Equal(new DateTime(2024, 3, 5), sheet.Cells[2, 5].GetValue<DateTime>());
            Assert.NotNull(sheet.Cells[2, 9].Value);
            // Row 3 is empty, so exactly one data row was written.
            Assert.Null(sheet.Cells[3, 1].Value);
        }
    }

    [Fact]
    public async Task Temp_file_is_downloaded_by_its_token()
    {
        // A name matching nothing still yields a workbook with the header row.
        var file = await _fixture.Get<IChargeItemAppService>().GetListToExcelAsync(new GetChargeItemsInput { Name = "none" });

        var download = await _fixture.Get<ITempFileAppService>().GetFileWithBytesAsync(file);
        Assert.Equal((file.FileName, Xlsx), (download.FileName, download.MimeType));
        Assert.Equal("Serial number", Sheet(new MemoryStream(download.Content!)).Cells[1, 1].Value);

        // A fresh FileDto carrying the same token is enough to fetch the file as a stream.
        var stream = await _fixture.Get<ITempFileAppService>().GetFileWithStreamAsync(new FileDto { FileName = file.FileName, FileType = file.FileType, FileToken = file.FileToken });
        Assert.Equal((file.FileName, Xlsx), (stream.FileName, stream.ContentType));
        Assert.Equal("Operator", Sheet(stream.GetStream()).Cells[1, 10].Value);

        // A FileDto built from only the name and type, not from the export's token, is not found
        // by either download method.
        var missing = new FileDto(file.FileName, Xlsx);
        await Assert.ThrowsAsync<EntityNotFoundException>(() => _fixture.Get<ITempFileAppService>().GetFileWithBytesAsync(missing));
        await Assert.ThrowsAsync<EntityNotFoundException>(() => _fixture.Get<ITempFileAppService>().GetFileWithStreamAsync(missing));
    }
}
