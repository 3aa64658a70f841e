using System;
using System.Threading.Tasks;
using Volo.Abp.Domain.Entities;
using Xunit;
using Zaltavan.FM.Accounts;

namespace Zaltavan.FM;

/// <summary>
/// The class fixture shares one database across every test in this class, so fresh GUIDs keep these
/// filters from matching rows made elsewhere.
/// </summary>
public class AccountBookRelationsAppServiceTests : IClassFixture<FMTestFixture>
{
    private readonly FMTestFixture _fixture;

    public AccountBookRelationsAppServiceTests(FMTestFixture fixture)
    {
        _fixture = fixture;
    }

    private IAccountBookRelationsAppService Service => _fixture.Get<IAccountBookRelationsAppService>();

    [Fact]
    public async Task Create_update_list_get_and_delete_relations()
    {
        var (master, slave, other) = (Guid.NewGuid(), Guid.NewGuid(), Guid.NewGuid());
        var created = await Service.CreateAsync(new AccountBookRelationCreateDto { MasterId = master, SlaveId = slave, RelationType = AccountBookRelationType.parent });
        await Service.CreateAsync(new AccountBookRelationCreateDto { MasterId = master, SlaveId = other, RelationType = AccountBookRelationType.children });

        // The update moves the parent relation's slave to the same id the children relation
        // already uses.
        await Service.UpdateAsync(created.Id, new AccountBookRelationUpdateDto { MasterId = master, SlaveId = other, RelationType = AccountBookRelationType.parent, ConcurrencyStamp = created.ConcurrencyStamp });
        var read = await Service.GetAsync(created.Id);
        Assert.Equal((master, other, AccountBookRelationType.parent), (read.MasterId, read.SlaveId, read.RelationType));

        // Both relations now have this master and slave, so the pair filter counts 2.
        Assert.Equal(2, (await Service.GetListAsync(new GetAccountBookRelationsInput { MasterId = master, SlaveId = other })).TotalCount);
        var parents = await Service.GetListAsync(new GetAccountBookRelationsInput { MasterId = master, RelationType = AccountBookRelationType.parent });
        // Only the updated relation is of type parent; the other one is children.
        Assert.Equal(created.Id, Assert.Single(parents.Items).Id);

        await Service.DeleteAsync(created.Id);
        await Assert.ThrowsAsync<EntityNotFoundException>(() => Service.GetAsync(created.Id));
        // After the delete, only the children relation is left under this master.
        Assert.Equal(1, (await Service.GetListAsync(new GetAccountBookRelationsInput { MasterId = master })).TotalCount);
    }
}
