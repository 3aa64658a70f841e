/*
 * Exposes list, get, create, update and delete operations for charge categories, with permission
 * checks. Incoming DTOs are mapped onto `ChargeCategory` entities through `ObjectMapper`, and the
 * repository persists or queries them. Results are mapped back to `ChargeCategoryDto`. The
 * injected repository is the only shared state.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Volo.Abp;
using Volo.Abp.Application.Dtos;
using Volo.Abp.Application.Services;
using System.Linq.Expressions;
using Microsoft.AspNetCore.Authorization;
using Zaltavan.FM.Permissions;
using System.Linq.Dynamic.Core;
using Volo.Abp.Domain.Entities;

namespace Zaltavan.FM.Charges;

/// <summary>
/// `RemoteService(IsEnabled = false)` stops ABP from publishing this class as an automatic HTTP
/// API. The class-level `Authorize` requires the default permission for every method, and
/// method-level attributes add stricter ones.
/// </summary>
[RemoteService(IsEnabled = false)]
[Authorize(FMPermissions.ChargeCategories.Default)]
public class ChargeCategoryAppService : ApplicationService, IChargeCategoryAppService
{
    private readonly IChargeCategoryRepository _chargeCategoryRepository;
 

    public ChargeCategoryAppService(IChargeCategoryRepository chargeCategoryRepository)
    {
        _chargeCategoryRepository = chargeCategoryRepository;
    }

    public virtual async Task<PagedResultDto<ChargeCategoryDto>> GetListAsync(GetChargeCategoriesInput input)
    {
        // The count and the page query receive identical filters, so `TotalCount` covers the whole
        // filtered set while `Items` holds only the requested page.
        var totalCount = await _chargeCategoryRepository.GetCountAsync(input.FilterText, input.Name, input.Alias, input.DisplayName, input.Code, input.Description, input.ChargeType, input.DisplayOrderMin, input.DisplayOrderMax, input.IsActive);
        var items = await _chargeCategoryRepository.GetListAsync(input.FilterText, input.Name, input.Alias, input.DisplayName, input.Code, input.Description, input.ChargeType, input.DisplayOrderMin, input.DisplayOrderMax, input.IsActive, input.Sorting, input.MaxResultCount, input.SkipCount);

        return new PagedResultDto<ChargeCategoryDto>
        {
            TotalCount = totalCount,
            Items = ObjectMapper.Map<List<ChargeCategory>, List<ChargeCategoryDto>>(items)
        };
    }

    public virtual async Task<ChargeCategoryDto> GetAsync(Guid id)
    {
        // An unknown id makes the repository's `GetAsync` throw rather than return null.
        return ObjectMapper.Map<ChargeCategory, ChargeCategoryDto>(await _chargeCategoryRepository.GetAsync(id));
    }

    [Authorize(FMPermissions.ChargeCategories.Delete)]
    public virtual async Task DeleteAsync(Guid id)
    {
        await _chargeCategoryRepository.DeleteAsync(id);
    }

    [Authorize(FMPermissions.ChargeCategories.Create)]
    public virtual async Task<ChargeCategoryDto> CreateAsync(ChargeCategoryCreateDto input)
    {

        var chargeCategory = ObjectMapper.Map<ChargeCategoryCreateDto, ChargeCategory>(input);

        // Stamps the caller's tenant, which is null in a host context.
        chargeCategory.TenantId = CurrentTenant.Id;
        // `autoSave: true` flushes the insert before the entity is mapped back.
        chargeCategory = await _chargeCategoryRepository.InsertAsync(chargeCategory, autoSave: true);

        return ObjectMapper.Map<ChargeCategory, ChargeCategoryDto>(chargeCategory);
    }

    [Authorize(FMPermissions.ChargeCategories.Edit)]
    public virtual async Task<ChargeCategoryDto> UpdateAsync(Guid id, ChargeCategoryUpdateDto input)
    {

        var chargeCategory = await _chargeCategoryRepository.GetAsync(id);
        // Copies the DTO onto the loaded entity in place, overwriting the properties the mapping
        // covers.
        ObjectMapper.Map(input, chargeCategory);
        chargeCategory = await _chargeCategoryRepository.UpdateAsync(chargeCategory);

        return ObjectMapper.Map<ChargeCategory, ChargeCategoryDto>(chargeCategory);
    }
}
