/*
 * Serves filtered, sorted and paged AccountBookRelation queries over EF Core. Both public methods
 * build their query through ApplyFilter, so the count matches the list before paging. The list
 * then sorts by a dynamic LINQ string and pages the result.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Dynamic.Core;
using System.Threading.Tasks;
using Microsoft.EntityFrameworkCore;
using Volo.Abp.Domain.Repositories.EntityFrameworkCore;
using Zaltavan.FM.EntityFrameworkCore;

namespace Zaltavan.FM.Accounts;

public class EfCoreAccountBookRelationRepository : EfCoreRepository<FMDbContext, AccountBookRelation, Guid>, IAccountBookRelationRepository
{
    public EfCoreAccountBookRelationRepository(FMDbContext dbContext)
        : base(dbContext)
    {
    }

    public virtual async Task<List<AccountBookRelation>> GetListAsync(
        string? filterText = null,
        Guid? masterId = null,
        Guid? slaveId = null,
        AccountBookRelationType? relationType = null,
        string? sorting = null,
        int maxResultCount = int.MaxValue,
        int skipCount = 0)
    {
        var query = ApplyFilter(await GetQueryableAsync(), masterId, slaveId, relationType);
        // System.Linq.Dynamic.Core parses the sorting text, so it names properties as strings, for
        // example "MasterId asc". A blank value falls back to the newest CreationTime first.
        query = query.OrderBy(string.IsNullOrWhiteSpace(sorting) ? "CreationTime desc" : sorting);
        // PageBy skips skipCount rows and then takes maxResultCount, so the defaults return every
        // match.
        return await query.PageBy(skipCount, maxResultCount).ToListAsync();
    }

    public virtual async Task<long> GetCountAsync(
        string? filterText = null,
        Guid? masterId = null,
        Guid? slaveId = null,
        AccountBookRelationType? relationType = null)
    {
        var query = ApplyFilter(await GetQueryableAsync(), masterId, slaveId, relationType);
        return await query.LongCountAsync();
    }

    protected virtual IQueryable<AccountBookRelation> ApplyFilter(
        IQueryable<AccountBookRelation> query,
        Guid? masterId,
        Guid? slaveId,
        AccountBookRelationType? relationType)
    {
        // Each WhereIf adds its equality test only when the argument has a value, and the tests
        // combine with AND. With all three arguments null, nothing is filtered.
        return query
            .WhereIf(masterId.HasValue, e => e.MasterId == masterId)
            .WhereIf(slaveId.HasValue, e => e.SlaveId == slaveId)
            .WhereIf(relationType.HasValue, e => e.RelationType == relationType);
    }
}
