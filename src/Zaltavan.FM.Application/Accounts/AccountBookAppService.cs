/*
 * Application service that lists, reads, creates, updates and deletes account books, and keeps the
 * links between books in a separate relation repository. Each link between a master book and a
 * slave book is stored as two relation rows with the same MasterId and SlaveId, one of type parent
 * and one of type children. CreateAsync and UpdateAsync build both rows for each listed parent or
 * child ID, and on update they also remove rows for IDs that are no longer listed. The list method
 * fills each DTO's owner name from the identity user repository. Two lookup methods return paged
 * ID/name pairs for users and for account books, and the book lookup can skip given IDs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Linq.Dynamic.Core;
using Microsoft.AspNetCore.Authorization;
using Volo.Abp;
using Volo.Abp.Application.Dtos;
using Volo.Abp.Application.Services;
using Volo.Abp.Domain.Repositories;
using Volo.Abp.Identity;
using Volo.Abp.PermissionManagement;
using Zaltavan.FM.Permissions;
using Zaltavan.FM.Shared;

namespace Zaltavan.FM.Accounts;

/// <summary>
/// Not exposed as an automatic remote API. Every method needs the default account book permission,
/// and methods that carry their own Authorize attribute need that permission as well.
/// </summary>
[RemoteService(IsEnabled = false)]
[Authorize(FMPermissions.AccountBooks.Default)]
public class AccountBookAppService :
    ApplicationService,
    IAccountBookAppService
{
    private readonly IAccountBookRepository _accountBookRepository;

    /// <summary>
    /// Holds the master/slave link rows. Create and update both read and write them, but delete
    /// does not touch them.
    /// </summary>
    private readonly IAccountBookRelationRepository _accountBookRelationRepository;

    /// <summary>
    /// Only its IsExistingAsync is used, to skip relation rows that already exist for a given
    /// master, slave, type and tenant.
    /// </summary>
    private readonly AccountBookRelationManager _accountBookRelationManager;

    /// <summary>
    /// Identity users, used for owner names in the list and for the user lookup.
    /// </summary>
    private readonly IRepository<IdentityUser,Guid> _appUserRepository;


    public AccountBookAppService(
        IAccountBookRepository accountBookRepository,
        IAccountBookRelationRepository accountBookRelationRepository,
        AccountBookRelationManager accountBookRelationManager,
        IRepository<IdentityUser, Guid> appUserRepository)
    {
        _accountBookRepository = accountBookRepository;
        _accountBookRelationRepository = accountBookRelationRepository;
        _accountBookRelationManager = accountBookRelationManager;
        _appUserRepository = appUserRepository;
    }

    public virtual async Task<PagedResultDto<AccountBookDto>> GetListAsync(GetAccountBooksInput input)
    {
        // Count and page use the same filter arguments, so TotalCount is the number of all
        // matching books while Items holds only the requested page.
        var totalCount = await _accountBookRepository.GetCountAsync(
            input.FilterText, input.Name, input.Alias, input.DisplayName, input.SerialNumber, input.StartUsingDateMin, input.StartUsingDateMax, input.ValidityBeginDateMin, input.ValidityBeginDateMax, input.ValidityEndDateMin, input.ValidityEndDateMax, input.OwnerId, input.IsActive, input.DisplayOrderMin, input.DisplayOrderMax);
        var items = await _accountBookRepository.GetListAsync(
            input.FilterText, input.Name, input.Alias, input.DisplayName, input.SerialNumber, input.StartUsingDateMin, input.StartUsingDateMax, input.ValidityBeginDateMin, input.ValidityBeginDateMax, input.ValidityEndDateMin, input.ValidityEndDateMax, input.OwnerId, input.IsActive, input.DisplayOrderMin, input.DisplayOrderMax, input.Sorting, input.MaxResultCount, input.SkipCount);

        var result = ObjectMapper.Map<List<AccountBook>, List<AccountBookDto>>(items);

        // 添加账套管理员姓名
        foreach (var item in result)
        {
            // Books without an owner keep OwnerName unset. Each owned book costs one user query,
            // and GetAsync throws if the owner user no longer exists.
            if(item.OwnerId != null)
            {
                var adminUser = await _appUserRepository.GetAsync(item.OwnerId!.Value);
                // Surname comes first, joined with a space; Surname "S" and Name "N" give "S N".
                item.OwnerName = adminUser.Surname+" "+adminUser.Name;
            }
        }

        return new PagedResultDto<AccountBookDto>
        {
            TotalCount = totalCount,
            Items = result
        };
    }

    public virtual async Task<AccountBookDto> GetAsync(Guid id)
    {
        // The repository GetAsync throws when no book has this id.
        return ObjectMapper.Map<AccountBook, AccountBookDto>(await _accountBookRepository.GetAsync(id));
    }


    [Authorize(FMPermissions.AccountBooks.Delete)]
    public virtual async Task DeleteAsync(Guid id)
    {
        // Only the book row is deleted; its relation rows are left as they are.
        await _accountBookRepository.DeleteAsync(id);
    }

    [Authorize(FMPermissions.AccountBooks.Create)]
    public virtual async Task<AccountBookDto> CreateAsync(AccountBookCreateDto input)
    {
        //添加账套基本信息
        var accountBook = ObjectMapper.Map<AccountBookCreateDto, AccountBook>(input);
        // The new book and every relation row created below take the current tenant's Id, which
        // may be null on the host side.
        accountBook.TenantId = CurrentTenant.Id;
        // Saved at once with autoSave true, before the relation rows below reference
        // accountBook.Id.
        accountBook = await _accountBookRepository.InsertAsync(accountBook, true);

        //新增账套关系信息
        var accountBookRelations = new List<AccountBookRelation>();
        //遍历上级账套ID
        if (input.ParentsIds.Count > 0)
        {
            // Each parent ID P gives the pair (P, new book, parent) and (P, new book, children). P
            // is master and the new book is slave in both rows.
            foreach (var pId in input.ParentsIds)
            {
                //避免重复添加上级账套信息
                var existingRelation = await _accountBookRelationManager.IsExistingAsync(pId, accountBook.Id, AccountBookRelationType.parent, CurrentTenant.Id);
                // A row is queued only if no row with the same master, slave, type and tenant is
                // found in storage.
                if (!existingRelation)
                {
                    var accountBookRelation = new AccountBookRelation(
                    GuidGenerator.Create(),
                    pId,//上级账套的ID
                    accountBook.Id,//当前账套的ID
                    AccountBookRelationType.parent//关系类型
                    )
                    {
                        TenantId = CurrentTenant.Id
                    };
                    accountBookRelations.Add(accountBookRelation);
                }

                //避免重复添加下级账套信息
                existingRelation = await _accountBookRelationManager.IsExistingAsync(pId, accountBook.Id, AccountBookRelationType.children, CurrentTenant.Id);
                if (!existingRelation)
                {
                    var accountBookRelation = new AccountBookRelation(
                        GuidGenerator.Create(),
                        pId, 
                        accountBook.Id,
                        AccountBookRelationType.children
                    )
                    {
                        TenantId = CurrentTenant.Id
                    };

                    accountBookRelations.Add(accountBookRelation);
                }
            }
        }

        //遍历下级账套ID
        if (input.ChildrenIds.Count > 0)
        {
            // Each child ID C gives (new book, C, children) and (new book, C, parent). The new
            // book is master in both rows, the mirror of the parent loop.
            foreach (var cId in input.ChildrenIds)
            {
                //避免重复添加下级账套信息
                var existingRelation = await _accountBookRelationManager.IsExistingAsync(accountBook.Id, cId, AccountBookRelationType.children, CurrentTenant.Id);
                if (!existingRelation)
                {
                    var accountBookRelation = new AccountBookRelation(
                    GuidGenerator.Create(),
                    accountBook.Id,
                    cId,
                    AccountBookRelationType.children
                    )
                    {
                        TenantId = CurrentTenant.Id
                    };
                    accountBookRelations.Add(accountBookRelation);
                }

                //避免重复添加上级账套信息
                existingRelation = await _accountBookRelationManager.IsExistingAsync(accountBook.Id, cId, AccountBookRelationType.parent, CurrentTenant.Id);
                if (!existingRelation)
                {
                    var accountBookRelation = new AccountBookRelation(
                        GuidGenerator.Create(),
                        accountBook.Id,
                        cId,
                        AccountBookRelationType.parent
                    )
                    {
                        TenantId = CurrentTenant.Id
                    };

                    accountBookRelations.Add(accountBookRelation);
                }
            }
        }

        // All queued relation rows are written in one batch and saved at once. Nothing is written
        // when both ID lists are empty.
        if (accountBookRelations.Count > 0)
        {
            await _accountBookRelationRepository.InsertManyAsync(accountBookRelations, true);
        }

        return ObjectMapper.Map<AccountBook, AccountBookDto>(accountBook);
    }

    [Authorize(FMPermissions.AccountBooks.Edit)]
    public virtual async Task<AccountBookDto> UpdateAsync(Guid id, AccountBookUpdateDto input)
    {
        //修改账套基本信息
        var accountBook = await _accountBookRepository.GetAsync(id);
        // The update DTO's fields are copied onto the tracked entity before it is saved.
        ObjectMapper.Map(input, accountBook);
        accountBook = await _accountBookRepository.UpdateAsync(accountBook);

        //修改账套关系信息
        var accountBookRelationsToAdd = new List<AccountBookRelation>();
        // Rows to delete come from storage queries made before any insert, so newly added rows are
        // never in this list.
        var accountBookRelationsToDel = new List<AccountBookRelation>();
        // Declared but never filled or used.
        var accountBookRelationsToUpdate = new List<AccountBookRelation>();
        //遍历上级账套ID
        if (input.ParentsIds.Count > 0)
        {
            //1.新增账套关系信息
            foreach (var pId in input.ParentsIds)
            {
                //避免重复添加上级账套信息
                var existingRelation = await _accountBookRelationManager.IsExistingAsync(pId, accountBook.Id, AccountBookRelationType.parent, CurrentTenant.Id);
                // Same pairing as in CreateAsync. An existing pair is kept as it is, so resending
                // the current parents adds nothing.
                if (!existingRelation)
                {
                    var accountBookRelation = new AccountBookRelation(
                    GuidGenerator.Create(),
                    pId,//上级账套的ID
                    accountBook.Id,//当前账套的ID
                    AccountBookRelationType.parent//关系类型
                    )
                    {
                        TenantId = CurrentTenant.Id
                    };
                    accountBookRelationsToAdd.Add(accountBookRelation);
                }

                //避免重复添加下级账套信息
                existingRelation = await _accountBookRelationManager.IsExistingAsync(pId, accountBook.Id, AccountBookRelationType.children, CurrentTenant.Id);
                if (!existingRelation)
                {
                    var accountBookRelation = new AccountBookRelation(
                        GuidGenerator.Create(),
                        pId,
                        accountBook.Id,
                        AccountBookRelationType.children
                    )
                    {
                        TenantId = CurrentTenant.Id
                    };

                    accountBookRelationsToAdd.Add(accountBookRelation);
                }
            }

            //2.删除账套关系信息
            var allParentsRelation= await _accountBookRelationRepository.GetQueryableAsync();
            // Takes every row where this book is slave, of either type. A row is deleted when its
            // master is not in ParentsIds. Example: ParentsIds = [A] and stored masters A and B;
            // both B rows are deleted and both A rows stay.
            var notHavedParent = allParentsRelation.Where(x => x.SlaveId == accountBook.Id);
            var notHavedParentList = await AsyncExecuter.ToListAsync(notHavedParent);
            notHavedParentList.ForEach(item=>
            {
                if (!input.ParentsIds.Contains(item.MasterId))
                {
                    accountBookRelationsToDel.Add(item);
                }
            });
            
        }
        else if (input.ParentsIds == null || input.ParentsIds.Count==0)
        {
            //删除账套关系信息
            var allParentsRelation = await _accountBookRelationRepository.GetQueryableAsync();
            // Only the parent-type rows are queried here. Their children-type twins are found one
            // by one in the loop below.
            var notHavedParent = allParentsRelation.Where(x => x.SlaveId == accountBook.Id && x.RelationType == AccountBookRelationType.parent);
            var notHavedParentList = await AsyncExecuter.ToListAsync(notHavedParent);
            accountBookRelationsToDel.AddRange(notHavedParentList);

            foreach (var item in notHavedParentList)
            {
                // The twin has the same master and slave but type children. It is deleted too, so
                // no half of a pair is left behind.
                var children = await _accountBookRelationRepository.FirstOrDefaultAsync(x=>x.MasterId == item.MasterId && x.SlaveId == accountBook.Id
                 && x.RelationType == AccountBookRelationType.children);
                if (children != null) accountBookRelationsToDel.Add(children);
            }
        }

        //遍历下级账套ID
        if (input.ChildrenIds.Count > 0)
        {
            //1.新增账套关系信息
            foreach (var cId in input.ChildrenIds)
            {
                //避免重复添加下级账套信息
                var existingRelation = await _accountBookRelationManager.IsExistingAsync(accountBook.Id, cId, AccountBookRelationType.children, CurrentTenant.Id);
                // Mirror of the parent handling with the roles swapped: this book is master and
                // each child ID is slave.
                if (!existingRelation)
                {
                    var accountBookRelation = new AccountBookRelation(
                    GuidGenerator.Create(),
                    accountBook.Id,
                    cId,
                    AccountBookRelationType.children
                    )
                    {
                        TenantId = CurrentTenant.Id
                    };
                    accountBookRelationsToAdd.Add(accountBookRelation);
                }

                //避免重复添加上级账套信息
                existingRelation = await _accountBookRelationManager.IsExistingAsync(accountBook.Id, cId, AccountBookRelationType.parent, CurrentTenant.Id);
                if (!existingRelation)
                {
                    var accountBookRelation = new AccountBookRelation(
                        GuidGenerator.Create(),
                        accountBook.Id,
                        cId,
                        AccountBookRelationType.parent
                    )
                    {
                        TenantId = CurrentTenant.Id
                    };

                    accountBookRelationsToAdd.Add(accountBookRelation);
                }
            }

            //2.删除账套关系信息
            var allChildrenRelation = await _accountBookRelationRepository.GetQueryableAsync();
            // Takes every row where this book is master. Rows whose slave is not in ChildrenIds
            // are queued for deletion.
            var notHavedChild = allChildrenRelation.Where(x => x.MasterId == accountBook.Id);
            var notHavedChildList = await AsyncExecuter.ToListAsync(notHavedChild);
            notHavedChildList.ForEach(item =>
            {
                if (!input.ChildrenIds.Contains(item.SlaveId))
                {
                    accountBookRelationsToDel.Add(item);
                }
            });

        }
        else if (input.ChildrenIds == null || input.ChildrenIds.Count== 0)
        {
            //删除账套关系信息
            var allChildrenRelation = await _accountBookRelationRepository.GetQueryableAsync();
            var notHavedChild = allChildrenRelation.Where(x => x.MasterId == accountBook.Id && x.RelationType == AccountBookRelationType.children);
            var notHavedChildList = await AsyncExecuter.ToListAsync(notHavedChild);
            accountBookRelationsToDel.AddRange(notHavedChildList);

            foreach (var item in notHavedChildList)
            {
                // Finds the parent-type twin of each children-type row, with the same master and
                // slave, so that both rows go.
                var parent = await _accountBookRelationRepository.FirstOrDefaultAsync(x => x.MasterId == accountBook.Id && x.SlaveId == item.SlaveId
                 && x.RelationType == AccountBookRelationType.parent);
                if (parent != null) accountBookRelationsToDel.Add(parent);
            }
        }

        if(accountBookRelationsToAdd.Count > 0)
        {
            // Unlike in CreateAsync, no autoSave is passed. Inserts and deletes are left to the
            // surrounding unit of work to save.
            await _accountBookRelationRepository.InsertManyAsync(accountBookRelationsToAdd);
        }

        if (accountBookRelationsToDel.Count > 0)
        {
            await _accountBookRelationRepository.DeleteManyAsync(accountBookRelationsToDel);
        }

        return ObjectMapper.Map<AccountBook, AccountBookDto>(accountBook);
    }

    /// <summary>
    /// Returns users as ID/name pairs for picking an account book owner.
    /// </summary>
    public virtual async Task<PagedResultDto<LookupDto<Guid?>>> GetUserLookupAsync(LookupRequestDto input)
    {
        var queryable = await _appUserRepository.GetQueryableAsync();

        // With a filter, a user matches if UserName, Name or Surname contains it, or if Surname
        // and Name joined without a space contain it. Example: Surname "Ab" and Name "Cd" match
        // "bC" only through the joined form. A blank filter returns all users.
        var query = queryable
            .WhereIf(!string.IsNullOrWhiteSpace(input.Filter),
                x => x.UserName != null && x.UserName.Contains(input.Filter)||
                     x.Name != null && x.Name.Contains(input.Filter) ||
                     x.Surname != null && x.Surname.Contains(input.Filter)||
                     (x.Surname != null && x.Name != null && (x.Surname+x.Name).Contains(input.Filter)));

        // The page is fetched first. Count then runs as a separate synchronous query on the
        // unpaged filtered query, so it gives the full match count.
        var lookupData = await query.PageBy(input.SkipCount, input.MaxResultCount).ToDynamicListAsync<IdentityUser>();
        var totalCount = query.Count();
        return new PagedResultDto<LookupDto<Guid?>>
        {
            TotalCount = totalCount,
            Items = ObjectMapper.Map<List<IdentityUser>, List<LookupDto<Guid?>>>(lookupData)
        };
    }

    /// <summary>
    /// Returns account books as ID/name pairs. It is meant for choosing parent or child books while
    /// leaving out IDs the caller lists.
    /// </summary>
    public virtual async Task<PagedResultDto<LookupDto<Guid?>>> GetAccountBookLookupAsync(AccountBookLookupRequestDto input)
    {
        var excludeIds = new List<Guid>();
        if (!string.IsNullOrWhiteSpace(input.ExcludeIds))
        {
            // ExcludeIds is a comma-separated string of Guids. Guid.Parse throws FormatException
            // on any piece that is not a Guid, including the empty piece from "a,,b". Duplicate
            // IDs are kept only once.
            var arr = input.ExcludeIds.Split(",");
            foreach(var item in arr)
            {
                excludeIds.AddIfNotContains(Guid.Parse(item));
            }
        }

        var queryable = await _accountBookRepository.GetQueryableAsync();

        // The text filter matches Name, DisplayName or Alias and is skipped when the filter is
        // blank.
        var query = queryable
            .WhereIf(!string.IsNullOrWhiteSpace(input.Filter),
                x => x.Name != null && x.Name.Contains(input.Filter)||
                     x.DisplayName != null && x.DisplayName.Contains(input.Filter) ||
                     x.Alias != null && x.Alias.Contains(input.Filter))
            .WhereIf(excludeIds != null || excludeIds.Count > 0,
                x => !excludeIds.Contains(x.Id));

        var lookupData = await query.PageBy(input.SkipCount, input.MaxResultCount).ToDynamicListAsync<AccountBook>();
        // As in the user lookup, TotalCount counts all filtered books that are not excluded, not
        // just the returned page.
        var totalCount = query.Count();
        return new PagedResultDto<LookupDto<Guid?>>
        {
            TotalCount = totalCount,
            Items = ObjectMapper.Map<List<AccountBook>, List<LookupDto<Guid?>>>(lookupData)
        };
    }
}
