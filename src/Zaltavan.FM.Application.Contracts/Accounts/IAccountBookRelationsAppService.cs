/*
 * Application service contract for listing, reading, creating, updating and deleting account book
 * relations, returning AccountBookRelationDto for single records.
 */
using System;
using System.Threading.Tasks;
using Volo.Abp.Application.Dtos;
using Volo.Abp.Application.Services;

namespace Zaltavan.FM.Accounts;

public interface IAccountBookRelationsAppService : IApplicationService
{
    /// <summary>
    /// Returns one page of relations together with the total count, filtered and ordered by the
    /// input.
    /// </summary>
    Task<PagedResultDto<AccountBookRelationDto>> GetListAsync(GetAccountBookRelationsInput input);

    Task<AccountBookRelationDto> GetAsync(Guid id);

    Task DeleteAsync(Guid id);

    Task<AccountBookRelationDto> CreateAsync(AccountBookRelationCreateDto input);

    Task<AccountBookRelationDto> UpdateAsync(Guid id, AccountBookRelationUpdateDto input);
}
