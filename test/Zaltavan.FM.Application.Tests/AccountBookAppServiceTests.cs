using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Volo.Abp.Domain.Entities;
using Xunit;
using Zaltavan.FM.Accounts;
using Zaltavan.FM.Shared;
using Zaltavan.FM.Users;

namespace Zaltavan.FM;

/// <summary>
/// All tests in this class share one FMTestFixture instance (an xUnit class fixture). Each test
/// therefore filters on names only it creates.
/// </summary>
public class AccountBookAppServiceTests : IClassFixture<FMTestFixture>
{
    private readonly FMTestFixture _fixture;

    public AccountBookAppServiceTests(FMTestFixture fixture)
    {
        _fixture = fixture;
    }

    private IAccountBookAppService Service => _fixture.Get<IAccountBookAppService>();

    /// <summary>
    /// Creates one book per name and maps the new id to that name. Repeated names still give
    /// separate books.
    /// </summary>
    private async Task<Dictionary<Guid, string>> Books(params string[] names)
    {
        var books = new Dictionary<Guid, string>();
        foreach (var name in names)
        {
            books[(await Service.CreateAsync(new AccountBookCreateDto { Name = name })).Id] = name;
        }

        return books;
    }

    /// <summary>
    /// Renders every relation touching the book as "Master&gt;Slave:type". Throws
    /// KeyNotFoundException if a relation names a book missing from the dictionary.
    /// </summary>
    private async Task<string[]> Relations(Guid id, Dictionary<Guid, string> names)
    {
        var relations = (await _fixture.Get<IAccountBookRelationRepository>().GetQueryableAsync()).Where(r => r.MasterId == id || r.SlaveId == id).ToList();
        // Ordinal sorting makes the asserted order independent of the order the store returns rows
        // in.
        return relations.Select(r => $"{names[r.MasterId]}>{names[r.SlaveId]}:{r.RelationType}").OrderBy(x => x, StringComparer.Ordinal).ToArray();
    }

    [Fact]
    public async Task Create_stores_book_and_two_relations_per_parent_and_child()
    {
        var names = await Books("P", "C");
        var book = await Service.CreateAsync(new AccountBookCreateDto { Name = "B", SerialNumber = "AB-1", ParentsIds = { names.Keys.First() }, ChildrenIds = { names.Keys.Last() } });
        names[book.Id] = "B";

        Assert.Equal("AB-1", (await Service.GetAsync(book.Id)).SerialNumber);
        // Each parent or child yields two relations, typed "children" and "parent". Both point
        // from master to slave: P is master of B, and B is master of C.
        Assert.Equal(new[] { "B>C:children", "B>C:parent", "P>B:children", "P>B:parent" }, await Relations(book.Id, names));
    }

    [Fact]
    public async Task Update_changes_fields_and_relations_and_empty_lists_drop_all_relations()
    {
        var names = await Books("P1", "P2", "C1");
        var ids = names.Keys.ToArray();
        var book = await Service.CreateAsync(new AccountBookCreateDto { Name = "B", ParentsIds = { ids[0], ids[1] }, ChildrenIds = { ids[2] } });
        names[book.Id] = "B";

        // Updating replaces the relation set: P1 is dropped, and P2 and C1 remain.
        var updated = await Service.UpdateAsync(book.Id, new AccountBookUpdateDto { Name = "B2", IsActive = true, ParentsIds = { ids[1] }, ChildrenIds = { ids[2] } });

        Assert.True(updated.IsActive);
        Assert.Equal("B2", (await Service.GetAsync(book.Id)).Name);
        Assert.Equal(new[] { "B>C1:children", "B>C1:parent", "P2>B:children", "P2>B:parent" }, await Relations(book.Id, names));

        // Omitting ParentsIds removes only the parent relations.
        await Service.UpdateAsync(book.Id, new AccountBookUpdateDto { Name = "B2", ChildrenIds = { ids[2] } });
        Assert.Equal(new[] { "B>C1:children", "B>C1:parent" }, await Relations(book.Id, names));
        // Omitting ChildrenIds removes the child relations, and the parent given is restored.
        await Service.UpdateAsync(book.Id, new AccountBookUpdateDto { Name = "B2", ParentsIds = { ids[1] } });
        Assert.Equal(new[] { "P2>B:children", "P2>B:parent" }, await Relations(book.Id, names));

        // With both lists empty, every relation of the book is removed.
        await Service.UpdateAsync(book.Id, new AccountBookUpdateDto { Name = "B3" });
        Assert.Equal("B3", (await Service.GetAsync(book.Id)).Name);
        Assert.Empty(await Relations(book.Id, names));
    }

    [Fact]
    public async Task List_filters_pages_sorts_with_owner_name_then_get_and_delete()
    {
        var owner = await _fixture.CreateUserAsync("owner", "San", "Zhang");
        var ids = new List<Guid>();
        for (var i = 1; i <= 3; i++)
        {
            ids.Add((await Service.CreateAsync(new AccountBookCreateDto { Name = "List" + i, OwnerId = owner.Id, DisplayOrder = i, IsActive = i < 3 })).Id);
        }

        // TotalCount counts all three matches before paging. Sorted descending the order is List3,
        // List2, List1, and skipping 1 then taking 1 leaves List2.
        var page = await Service.GetListAsync(new GetAccountBooksInput { FilterText = "List", OwnerId = owner.Id, DisplayOrderMax = 3, Sorting = "DisplayOrder desc", SkipCount = 1, MaxResultCount = 1 });
        Assert.Equal(3, page.TotalCount);
        Assert.Equal("List2", Assert.Single(page.Items).Name);
        // The owner was created with name "San" and surname "Zhang". OwnerName is surname, a
        // space, then name.
        Assert.Equal("Zhang San", page.Items[0].OwnerName);
        // Only List1 and List2 were created with IsActive true (i < 3).
        Assert.Equal(2, (await Service.GetListAsync(new GetAccountBooksInput { Name = "List", IsActive = true })).TotalCount);

        await Service.DeleteAsync(ids[0]);
        await Assert.ThrowsAsync<EntityNotFoundException>(() => Service.GetAsync(ids[0]));
        Assert.Equal("List2", (await Service.GetAsync(ids[1])).Name);
    }

    [Fact]
    public async Task Lookups_find_users_and_books_by_any_name_and_leave_out_excluded_books()
    {
        await _fixture.CreateUserAsync("lkuser", "Wu", "Li");
        // The user matches on part of the user name, on name, on surname, and on surname followed
        // by name ("LiWu").
        foreach (var filter in new[] { "lkus", "Wu", "Li", "LiWu" })
        {
            var users = await Service.GetUserLookupAsync(new LookupRequestDto { Filter = filter });
            // The display name is surname plus name, then the user name in parentheses.
            Assert.Equal("LiWu (lkuser)", Assert.Single(users.Items).DisplayName);
        }

        var a = await Service.CreateAsync(new AccountBookCreateDto { Name = "LkA", Alias = "xAlias" });
        var b = await Service.CreateAsync(new AccountBookCreateDto { Name = "LkB", DisplayName = "xShown" });
        var c = await Service.CreateAsync(new AccountBookCreateDto { Name = "LkC", Alias = "xAlias" });
        // ExcludeIds is one comma-separated string. C has the same alias and is excluded, so only
        // A remains.
        Assert.Equal(a.Id, Assert.Single((await Service.GetAccountBookLookupAsync(new AccountBookLookupRequestDto { Filter = "xAlias", ExcludeIds = $"{c.Id},{b.Id}" })).Items).Id);
        // The book matches on its DisplayName, but the lookup shows its Name.
        Assert.Equal("LkB", Assert.Single((await Service.GetAccountBookLookupAsync(new AccountBookLookupRequestDto { Filter = "xShown" })).Items).DisplayName);
    }

    [Fact]
    public async Task AppUser_get_returns_the_identity_user()
    {
        var user = await _fixture.CreateUserAsync("appuser", "Mei", "Han");
        var dto = await _fixture.Get<IAppUserAppService>().GetAsync(user.Id);
        Assert.Equal(("appuser", "Mei", "Han"), (dto.UserName, dto.Name, dto.Surname));
    }
}
