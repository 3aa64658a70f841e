/*
 * Provides paged listing, lookup, create, update and delete for fiscal years, translating between
 * repository entities and DTOs through ABP's ObjectMapper. Every method requires the
 * FM.FiscalYears policy, and delete, create and edit each also require their own sub-policy.
 * RemoteService(false) stops ABP from publishing the service as an automatic HTTP API.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Authorization;
using Volo.Abp;
using Volo.Abp.Content;
using Volo.Abp.Application.Dtos;
using Volo.Abp.Domain.Repositories;
using Volo.Abp.Application.Services;

namespace Zaltavan.FM.FiscalYears;

[RemoteService(false)]
[Authorize("FM.FiscalYears")]
public class FiscalYearsAppService : ApplicationService, IFiscalYearsAppService
{
    private readonly IFiscalYearRepository _fiscalYearRepository;

    public FiscalYearsAppService(IFiscalYearRepository fiscalYearRepository)
    {
        _fiscalYearRepository = fiscalYearRepository;
    }

    public virtual async Task<PagedResultDto<FiscalYearDto>> GetListAsync(GetFiscalYearsInput input)
    {
        // Count and page are two queries with the same filters, so TotalCount covers all matches
        // and not just the page. For example, 45 matches with SkipCount 40 and MaxResultCount 10
        // return 5 items and TotalCount 45.
        var totalCount = await _fiscalYearRepository.GetCountAsync(input.FilterText, input.Name, input.Alias, input.DisplayName, input.Code, input.StartDateMin, input.StartDateMax, input.EndDateMin, input.EndDateMax, input.IsActive);
        var items = await _fiscalYearRepository.GetListAsync(input.FilterText, input.Name, input.Alias, input.DisplayName, input.Code, input.StartDateMin, input.StartDateMax, input.EndDateMin, input.EndDateMax, input.IsActive, input.Sorting, input.MaxResultCount, input.SkipCount);

        return new PagedResultDto<FiscalYearDto>
        {
            TotalCount = totalCount,
            Items = ObjectMapper.Map<List<FiscalYear>, List<FiscalYearDto>>(items)
        };
    }

    public virtual async Task<FiscalYearDto> GetAsync(Guid id)
    {
        var fiscalYear = await _fiscalYearRepository.GetAsync(id);
        return ObjectMapper.Map<FiscalYear, FiscalYearDto>(fiscalYear);
    }

    [Authorize("FM.FiscalYears.Delete")]
    public virtual async Task DeleteAsync(Guid id)
    {
        await _fiscalYearRepository.DeleteAsync(id);
    }

    [Authorize("FM.FiscalYears.Create")]
    public virtual async Task<FiscalYearDto> CreateAsync(FiscalYearCreateDto input)
    {

        var fiscalYear = ObjectMapper.Map<FiscalYearCreateDto, FiscalYear>(input);
        // The tenant comes from the ambient CurrentTenant rather than from the input DTO, and it
        // is null in the host context.
        fiscalYear.TenantId = CurrentTenant.Id;
        // autoSave: true saves the insert before the DTO is built, rather than at the end of the
        // unit of work.
        fiscalYear = await _fiscalYearRepository.InsertAsync(fiscalYear, autoSave: true);

        return ObjectMapper.Map<FiscalYear, FiscalYearDto>(fiscalYear);
    }

    [Authorize("FM.FiscalYears.Edit")]
    public virtual async Task<FiscalYearDto> UpdateAsync(Guid id, FiscalYearUpdateDto input)
    {
        // The repository's GetAsync throws EntityNotFoundException for an unknown id, so no null
        // check follows.
        var fiscalYear = await _fiscalYearRepository.GetAsync(id);
        // The update DTO's values are mapped into the loaded entity in place, so fields the mapper
        // does not touch keep their stored values.
        ObjectMapper.Map(input, fiscalYear);
        fiscalYear = await _fiscalYearRepository.UpdateAsync(fiscalYear, autoSave: true);

        return ObjectMapper.Map<FiscalYear, FiscalYearDto>(fiscalYear);
    }
}
