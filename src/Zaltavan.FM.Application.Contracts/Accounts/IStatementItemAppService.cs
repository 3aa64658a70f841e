/*
 * Application service contract for statement items: the list and the summary take the same filter
 * input, and a single item can be read either bare or with its transaction operator attached.
 */
using System;
using System.Threading.Tasks;
using Volo.Abp.Application.Dtos;
using Volo.Abp.Application.Services;
using Zaltavan.FM.Shared;

namespace Zaltavan.FM.Accounts;

public interface IStatementItemAppService : IApplicationService
{
    Task<PagedResultDto<StatementItemWithNavigationPropertiesDto>> GetListAsync(GetStatementItemsInput input);

    Task<StatementItemSummaryDto> GetSummaryAsync(GetStatementItemsInput input);

    Task<StatementItemWithNavigationPropertiesDto> GetWithNavigationPropertiesAsync(Guid id);

    Task<StatementItemDto> GetAsync(Guid id);

    /// <summary>
    /// Returns a page of payment method lookup entries keyed by nullable Guid.
    /// </summary>
    Task<PagedResultDto<LookupDto<Guid?>>> GetPaymentMethodLookupAsync(LookupRequestDto input);

    Task DeleteAsync(Guid id);

    Task<StatementItemDto> CreateAsync(StatementItemCreateDto input);

    Task<StatementItemDto> UpdateAsync(Guid id, StatementItemUpdateDto input);
}
