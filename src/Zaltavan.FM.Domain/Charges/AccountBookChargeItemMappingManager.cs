/*
 * Domain service that checks, through the mapping repository, whether an account book and charge
 * item link already exists.
 */
using System;
using System.Threading.Tasks;
using Volo.Abp.Domain.Services;

namespace Zaltavan.FM.Charges;

public class AccountBookChargeItemMappingManager : DomainService
{
    private readonly IAccountBookChargeItemMappingRepository _accountBookChargeItemMappingRepository;

    public AccountBookChargeItemMappingManager(IAccountBookChargeItemMappingRepository accountBookChargeItemMappingRepository)
    {
        _accountBookChargeItemMappingRepository = accountBookChargeItemMappingRepository;
    }

    /// <summary>
    /// TenantId must match exactly, null included. A null excludedId excludes nothing; passing a
    /// mapping's own id keeps it from counting as its own duplicate.
    /// </summary>
    public virtual async Task<bool> IsExistingAsync(Guid accountBookId, Guid chargeItemId, Guid? tenantId, Guid? excludedId = null)
    {
        var accountBookChargeItemMapping = await _accountBookChargeItemMappingRepository.FirstOrDefaultAsync(x =>
            x.AccountBookId == accountBookId && x.ChargeItemId == chargeItemId && x.TenantId == tenantId && x.Id != excludedId);

        return accountBookChargeItemMapping != null;
    }
}
