/*
 * Domain service that checks for, creates and updates account book relations through the relation
 * repository. IsExistingAsync lets a caller test for a duplicate master, slave, type and tenant
 * before calling CreateAsync, which does no such check itself and inserts a record with a
 * generated id. UpdateAsync loads a relation by id, overwrites its three fields and saves it.
 */
using System;
using System.Threading.Tasks;
using Volo.Abp.Domain.Services;

namespace Zaltavan.FM.Accounts;

public class AccountBookRelationManager : DomainService
{
    private readonly IAccountBookRelationRepository _accountBookRelationRepository;

    public AccountBookRelationManager(IAccountBookRelationRepository accountBookRelationRepository)
    {
        _accountBookRelationRepository = accountBookRelationRepository;
    }

    public virtual async Task<bool> IsExistingAsync(Guid masterId, Guid slaveId, AccountBookRelationType relationType, Guid? tenantId)
    {
        // All four values must match exactly; a null tenantId matches only relations whose
        // TenantId is also null.
        var accountBookRelation = await _accountBookRelationRepository.FirstOrDefaultAsync(x =>
            x.MasterId == masterId && x.SlaveId == slaveId && x.RelationType == relationType && x.TenantId == tenantId);

        return accountBookRelation != null;
    }

    public virtual async Task<AccountBookRelation> CreateAsync(Guid masterId, Guid slaveId, AccountBookRelationType relationType)
    {
        // The id comes from the service's GuidGenerator, not from the caller.
        var accountBookRelation = new AccountBookRelation(GuidGenerator.Create(), masterId, slaveId, relationType);

        return await _accountBookRelationRepository.InsertAsync(accountBookRelation);
    }

    public virtual async Task<AccountBookRelation> UpdateAsync(Guid id, Guid masterId, Guid slaveId, AccountBookRelationType relationType, string? concurrencyStamp = null)
    {
        // GetAsync throws rather than returning null when no relation has this id.
        var accountBookRelation = await _accountBookRelationRepository.GetAsync(id);

        accountBookRelation.MasterId = masterId;
        accountBookRelation.SlaveId = slaveId;
        accountBookRelation.RelationType = relationType;

        return await _accountBookRelationRepository.UpdateAsync(accountBookRelation);
    }
}
