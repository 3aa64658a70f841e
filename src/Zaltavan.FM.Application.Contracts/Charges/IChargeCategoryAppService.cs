/*
 * Application service contract for charge categories: a filtered paged list, a single read,
 * create, update by id and delete, each returning ChargeCategoryDto where a record comes back.
 */
using System;
using System.Threading.Tasks;
using Volo.Abp.Application.Dtos;
using Volo.Abp.Application.Services;

namespace Zaltavan.FM.Charges;

public interface IChargeCategoryAppService : IApplicationService
{
    Task<PagedResultDto<ChargeCategoryDto>> GetListAsync(GetChargeCategoriesInput input);

    Task<ChargeCategoryDto> GetAsync(Guid id);

    Task DeleteAsync(Guid id);

    Task<ChargeCategoryDto> CreateAsync(ChargeCategoryCreateDto input);

    Task<ChargeCategoryDto> UpdateAsync(Guid id, ChargeCategoryUpdateDto input);
}
