/*
 * Repository contract for account book relations, adding a filtered list and a count that take the
 * same filters, so a page and its total can be fetched separately.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Volo.Abp.Domain.Repositories;

namespace Zaltavan.FM.Accounts;

public interface IAccountBookRelationRepository : IRepository<AccountBookRelation, Guid>
{
    /// <summary>
    /// With no paging arguments the list returns every match: up to int.MaxValue rows, skipping
    /// none.
    /// </summary>
    Task<List<AccountBookRelation>> GetListAsync(
        string? filterText = null,
        Guid? masterId = null,
        Guid? slaveId = null,
        AccountBookRelationType? relationType = null,
        string? sorting = null,
        int maxResultCount = int.MaxValue,
        int skipCount = 0);

    /// <summary>
    /// Takes no sorting or paging arguments, since the total does not depend on order or page.
    /// </summary>
    Task<long> GetCountAsync(
        string? filterText = null,
        Guid? masterId = null,
        Guid? slaveId = null,
        AccountBookRelationType? relationType = null);
}
