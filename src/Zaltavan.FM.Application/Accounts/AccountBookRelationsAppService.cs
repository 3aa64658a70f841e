using System;
using System.Threading.Tasks;
using Zaltavan.FM.Permissions;
using Microsoft.AspNetCore.Authorization;
using Volo.Abp;
using Volo.Abp.Application.Dtos;
using Volo.Abp.Application.Services;

namespace Zaltavan.FM.Accounts;

[RemoteService(IsEnabled = false)]
[Authorize(FMPermissions.AccountBookRelations.Default)]
public class AccountBookRelationsAppService : ApplicationService, IAccountBookRelationsAppService
{
    private readonly IAccountBookRelationRepository _accountBookRelationRepository;
    private readonly AccountBookRelationManager _accountBookRelationManager;

    public AccountBookRelationsAppService(IAccountBookRelationRepository accountBookRelationRepository, AccountBookRelationManager accountBookRelationManager)
    {
        _accountBookRelationRepository = accountBookRelationRepository;
        _accountBookRelationManager = accountBookRelationManager;
    }

    /// <summary>
    /// Counts and fetches with the same four filters, so TotalCount is the size of the whole
    /// filtered set, not of the page. With 45 matches, MaxResultCount 10 and SkipCount 40, the
    /// result holds 5 items and TotalCount 45.
    /// </summary>
    public virtual async Task<PagedResultDto<AccountBookRelationDto>> GetListAsync(GetAccountBookRelationsInput input)
    {
        var totalCount = await _accountBookRelationRepository.GetCountAsync(input.FilterText, input.MasterId, input.SlaveId, input.RelationType);
        var items = await _accountBookRelationRepository.GetListAsync(input.FilterText, input.MasterId, input.SlaveId, input.RelationType, input.Sorting, input.MaxResultCount, input.SkipCount);

        return new PagedResultDto<AccountBookRelationDto>
        {
            TotalCount = totalCount,
            Items = ObjectMapper.Map<System.Collections.Generic.List<AccountBookRelation>, System.Collections.Generic.List<AccountBookRelationDto>>(items)
        };
    }

    public virtual async Task<AccountBookRelationDto> GetAsync(Guid id)
    {
        return ObjectMapper.Map<AccountBookRelation, AccountBookRelationDto>(await _accountBookRelationRepository.GetAsync(id));
    }

    /// <summary>
    /// This applies on top of the class-level Default permission, so a caller needs both.
    /// </summary>
    [Authorize(FMPermissions.AccountBookRelations.Delete)]
    public virtual async Task DeleteAsync(Guid id)
    {
        // Goes to the repository with no call to the manager, so no domain step runs on delete.
        await _accountBookRelationRepository.DeleteAsync(id);
    }

    [Authorize(FMPermissions.AccountBookRelations.Create)]
    public virtual async Task<AccountBookRelationDto> CreateAsync(AccountBookRelationCreateDto input)
    {

        // Building the entity is left to the manager, which gets only the master id, slave id and
        // relation type from the input.
        var accountBookRelation = await _accountBookRelationManager.CreateAsync(
            input.MasterId, input.SlaveId, input.RelationType
        );

        return ObjectMapper.Map<AccountBookRelation, AccountBookRelationDto>(accountBookRelation);
    }

    [Authorize(FMPermissions.AccountBookRelations.Edit)]
    public virtual async Task<AccountBookRelationDto> UpdateAsync(Guid id, AccountBookRelationUpdateDto input)
    {

        // The concurrency stamp from the client goes to the manager together with the new values.
        var accountBookRelation = await _accountBookRelationManager.UpdateAsync(
            id,
            input.MasterId, input.SlaveId, input.RelationType, input.ConcurrencyStamp
        );

        return ObjectMapper.Map<AccountBookRelation, AccountBookRelationDto>(accountBookRelation);
    }
}
