using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using MiniExcelLibs;
using Volo.Abp.Authorization;
using Volo.Abp.Domain.Entities;
using Volo.Abp.Domain.Repositories;
using Xunit;
using Zaltavan.FM.Charges;
using File = EasyAbp.FileManagement.Files.File;

namespace Zaltavan.FM.Attachments;

public class AttachmentsAppServiceTests : IClassFixture<FMTestFixture>
{
    private readonly FMTestFixture _fixture;

    public AttachmentsAppServiceTests(FMTestFixture fixture) => _fixture = fixture;

    private IAttachmentsAppService Service => _fixture.Get<IAttachmentsAppService>();

    [Fact]
    public async Task Attachments_crud_through_manager()
    {
        var created = await Service.CreateAsync(new AttachmentCreateDto { Name = "a.pdf", Group = "crud", DisplayOrder = 1 });
        await Service.CreateAsync(new AttachmentCreateDto { Name = "b.pdf", Group = "crud", DisplayOrder = 2 });
        await Service.UpdateAsync(created.Id, new AttachmentUpdateDto { Name = "lease.pdf", Description = "signed", Group = "crud", DisplayOrder = 3, ConcurrencyStamp = created.ConcurrencyStamp });

        var read = await Service.GetAsync(created.Id);
        Assert.Equal(("lease.pdf", "signed", 3), (read.Name, read.Description, read.DisplayOrder));
        // "cru" matches group "crud" and "sign" matches the description "signed", so both filters
        // match partial text. The order range 3..3 excludes b.pdf at order 2, which leaves exactly
        // one row.
        var list = await Service.GetListAsync(new GetAttachmentsInput { Group = "cru", FilterText = "sign", DisplayOrderMin = 3, DisplayOrderMax = 3 });
        Assert.Equal(1, list.TotalCount);
        Assert.Equal(created.Id, Assert.Single(list.Items).Id);

        await Service.DeleteAsync(created.Id);
        await Assert.ThrowsAsync<EntityNotFoundException>(() => Service.GetAsync(created.Id));
    }

    [Fact]
    public async Task Attachments_excel_needs_the_download_token()
    {
        // The rows are inserted in reverse of the expected order, so the assertion shows the
        // export sorts rather than keeping insertion order.
        await Service.CreateAsync(new AttachmentCreateDto { Name = "b.xlsx", Group = "excel", DisplayOrder = 2 });
        await Service.CreateAsync(new AttachmentCreateDto { Name = "a.pdf", Group = "excel", DisplayOrder = 1 });
        // This row is in another group and must be left out of the "excel" export.
        await Service.CreateAsync(new AttachmentCreateDto { Name = "c.pdf", Group = "other" });

        var token = (await Service.GetDownloadTokenAsync()).Token;
        var content = await Service.GetListAsExcelFileAsync(new AttachmentExcelDownloadDto { DownloadToken = token, Group = "excel" });
        Assert.Equal("Attachments.xlsx", content.FileName);
        Assert.Equal(new[] { "a.pdf", "b.xlsx" }, content.GetStream().Query<AttachmentExcelDto>().Select(x => x.Name));

        // Any token other than the one just issued is rejected with an authorization error.
        var error = await Assert.ThrowsAsync<AbpAuthorizationException>(() => Service.GetListAsExcelFileAsync(new AttachmentExcelDownloadDto { DownloadToken = "wrong" }));
        Assert.StartsWith("Invalid download token", error.Message);
    }

    [Fact]
    public async Task Charge_item_attachments_come_from_stored_files()
    {
        FMTestFixture.SignIn(await _fixture.CreateUserAsync("attacher"));
        var files = _fixture.Get<IRepository<File, Guid>>();
        var ids = new List<Guid>();
        // d.doc has a null MIME type, which is why its expected string has two spaces.
        foreach (var (name, type) in new[] { ("a.pdf", "application/pdf"), ("b.png", "image/png"), ("c.txt", "text/plain"), ("d.doc", null) })
        {
            ids.Add((await files.InsertAsync(new File(Guid.NewGuid(), name, type))).Id);
        }

        var category = await _fixture.Get<IChargeCategoryAppService>().CreateAsync(new ChargeCategoryCreateDto { Code = "AT", ChargeType = ChargeType.Income });
        var item = await _fixture.Get<IChargeItemAppService>().CreateAsync(new ChargeItemCreateDto { ChargeCategoryId = category.Id, FileIds = { ids[0], ids[1] } });
        // The update adds c.txt without removing a.pdf and b.png; all three appear in the result
        // below.
        await _fixture.Get<IChargeItemAppService>().UpdateAsync(item.Id, new ChargeItemUpdateDto { ChargeCategoryId = category.Id, FileIds = { ids[2] } });

        // EntityType "Other" is passed, yet d.doc comes back as a ChargeItem attachment. Display
        // order restarts at 1 on each call: create gives 1 and 2, update gives 1, and this call
        // gives 1.
        var result = await _fixture.Get<IChargeItemAppService>().CreateAttachmentsAsync(new AttachmentCreateBulkDto { EntityId = item.Id, EntityType = "Other", FileIds = { ids[3] } });
        // The strings are sorted, so the comparison does not depend on the order of the result.
        Assert.Equal(
            new[] { $"a.pdf application/pdf 1 {ids[0]}", $"b.png image/png 2 {ids[1]}", $"c.txt text/plain 1 {ids[2]}", $"d.doc  1 {ids[3]}" },
            result.Where(a => a.EntityType == "ChargeItem" && a.EntityId == item.Id).Select(a => $"{a.Name} {a.MimeType} {a.DisplayOrder} {a.FileId}").Order());

        // A file id with no stored file fails the whole call.
        await Assert.ThrowsAsync<EntityNotFoundException>(() => _fixture.Get<IChargeItemAppService>().CreateAttachmentsAsync(new AttachmentCreateBulkDto { EntityId = item.Id, FileIds = { Guid.NewGuid() } }));
    }
}
