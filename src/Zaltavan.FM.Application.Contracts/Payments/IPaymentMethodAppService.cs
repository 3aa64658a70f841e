/*
 * Application service contract for payment methods: filtered paged listing, reading by id,
 * creating, updating by id and deleting.
 */
using System;
using System.Threading.Tasks;
using Volo.Abp.Application.Dtos;
using Volo.Abp.Application.Services;

namespace Zaltavan.FM.Payments;

public interface IPaymentMethodAppService : IApplicationService
{
    /// <summary>
    /// Returns one page of payment methods with the total count, filtered and ordered by the input.
    /// </summary>
    Task<PagedResultDto<PaymentMethodDto>> GetListAsync(GetPaymentMethodsInput input);

    Task<PaymentMethodDto> GetAsync(Guid id);

    Task DeleteAsync(Guid id);

    Task<PaymentMethodDto> CreateAsync(PaymentMethodCreateDto input);

    Task<PaymentMethodDto> UpdateAsync(Guid id, PaymentMethodUpdateDto input);
}
