/*
 * Provides paged listing, lookup, create, update and delete for payment methods, with filters on
 * name, alias, description, fee range, percentage-fee flag, display order range and active state.
 * Entities and DTOs are converted through ABP's ObjectMapper. The FM.PaymentMethods policy guards
 * every method, and delete, create and edit also require their own sub-policy.
 * RemoteService(false) keeps the service off the automatic HTTP API.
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

namespace Zaltavan.FM.Payments;

[RemoteService(false)]
[Authorize("FM.PaymentMethods")]
public class PaymentMethodAppService : ApplicationService, IPaymentMethodAppService
{
    private readonly IPaymentMethodRepository _paymentMethodRepository;

    public PaymentMethodAppService(IPaymentMethodRepository paymentMethodRepository)
    {
        _paymentMethodRepository = paymentMethodRepository;
    }

    public virtual async Task<PagedResultDto<PaymentMethodDto>> GetListAsync(GetPaymentMethodsInput input)
    {
        // The same filters feed the count and the page query so TotalCount reflects every match.
        // For example, 12 matches with SkipCount 10 and MaxResultCount 10 return 2 items and
        // TotalCount 12.
        var totalCount = await _paymentMethodRepository.GetCountAsync(input.FilterText, input.Name, input.Alias, input.DisplayName, input.Description, input.AdditionalFeeMin, input.AdditionalFeeMax, input.AdditionalFeeByPercentage, input.DisplayOrderMin, input.DisplayOrderMax, input.IsActive);
        var items = await _paymentMethodRepository.GetListAsync(input.FilterText, input.Name, input.Alias, input.DisplayName, input.Description, input.AdditionalFeeMin, input.AdditionalFeeMax, input.AdditionalFeeByPercentage, input.DisplayOrderMin, input.DisplayOrderMax, input.IsActive, input.Sorting, input.MaxResultCount, input.SkipCount);

        return new PagedResultDto<PaymentMethodDto>
        {
            TotalCount = totalCount,
            Items = ObjectMapper.Map<List<PaymentMethod>, List<PaymentMethodDto>>(items)
        };
    }

    public virtual async Task<PaymentMethodDto> GetAsync(Guid id)
    {
        var paymentMethod = await _paymentMethodRepository.GetAsync(id);
        return ObjectMapper.Map<PaymentMethod, PaymentMethodDto>(paymentMethod);
    }

    [Authorize("FM.PaymentMethods.Delete")]
    public virtual async Task DeleteAsync(Guid id)
    {
        await _paymentMethodRepository.DeleteAsync(id);
    }

    [Authorize("FM.PaymentMethods.Create")]
    public virtual async Task<PaymentMethodDto> CreateAsync(PaymentMethodCreateDto input)
    {

        var paymentMethod = ObjectMapper.Map<PaymentMethodCreateDto, PaymentMethod>(input);
        // The tenant is taken from the ambient CurrentTenant, not from the input, and it is null
        // when running as host.
        paymentMethod.TenantId = CurrentTenant.Id;
        // autoSave: true writes the new row before the result DTO is mapped.
        paymentMethod = await _paymentMethodRepository.InsertAsync(paymentMethod, autoSave: true);

        return ObjectMapper.Map<PaymentMethod, PaymentMethodDto>(paymentMethod);
    }

    [Authorize("FM.PaymentMethods.Edit")]
    public virtual async Task<PaymentMethodDto> UpdateAsync(Guid id, PaymentMethodUpdateDto input)
    {
        // GetAsync throws EntityNotFoundException when the id does not exist.
        var paymentMethod = await _paymentMethodRepository.GetAsync(id);
        // The update DTO overwrites the loaded entity's mapped fields in place.
        ObjectMapper.Map(input, paymentMethod);
        // No autoSave is passed here, so the change is persisted when the surrounding unit of work
        // completes rather than immediately.
        paymentMethod = await _paymentMethodRepository.UpdateAsync(paymentMethod);

        return ObjectMapper.Map<PaymentMethod, PaymentMethodDto>(paymentMethod);
    }
}
