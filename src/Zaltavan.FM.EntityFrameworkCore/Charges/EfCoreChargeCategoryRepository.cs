/*
 * Searches charge categories by optional criteria, with ordering and paging, in the FM database
 * context. Both public methods send their arguments through ApplyFilter, so the count matches the
 * paged list. Results are ordered by DisplayOrder ascending unless the caller supplies a Dynamic
 * LINQ sorting string.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Dynamic.Core;
using System.Threading.Tasks;
using Microsoft.EntityFrameworkCore;
using Volo.Abp.Domain.Repositories.EntityFrameworkCore;
using Zaltavan.FM.EntityFrameworkCore;

namespace Zaltavan.FM.Charges;

public class EfCoreChargeCategoryRepository : EfCoreRepository<FMDbContext, ChargeCategory, Guid>, IChargeCategoryRepository
{
    public EfCoreChargeCategoryRepository(FMDbContext dbContext)
        : base(dbContext)
    {
    }

    /// <summary>
    /// Returns one page of matching categories. With skipCount 0 and maxResultCount int.MaxValue,
    /// every match is returned.
    /// </summary>
    public virtual async Task<List<ChargeCategory>> GetListAsync(
        string? filterText = null,
        string? name = null,
        string? alias = null,
        string? displayName = null,
        string? code = null,
        string? description = null,
        ChargeType? chargeType = null,
        int? displayOrderMin = null,
        int? displayOrderMax = null,
        bool? isActive = null,
        string? sorting = null,
        int maxResultCount = int.MaxValue,
        int skipCount = 0)
    {
        var query = ApplyFilter(await GetQueryableAsync(), filterText, name, alias, displayName, code, description, chargeType, displayOrderMin, displayOrderMax, isActive);
        // A custom sorting string must name ChargeCategory properties, such as "Code asc".
        query = query.OrderBy(string.IsNullOrWhiteSpace(sorting) ? "DisplayOrder asc" : sorting);
        return await query.PageBy(skipCount, maxResultCount).ToListAsync();
    }

    public virtual async Task<long> GetCountAsync(
        string? filterText = null,
        string? name = null,
        string? alias = null,
        string? displayName = null,
        string? code = null,
        string? description = null,
        ChargeType? chargeType = null,
        int? displayOrderMin = null,
        int? displayOrderMax = null,
        bool? isActive = null)
    {
        // Uses the same filter as GetListAsync without ordering or paging, so the total fits the
        // pages.
        var query = ApplyFilter(await GetQueryableAsync(), filterText, name, alias, displayName, code, description, chargeType, displayOrderMin, displayOrderMax, isActive);
        return await query.LongCountAsync();
    }

    protected virtual IQueryable<ChargeCategory> ApplyFilter(
        IQueryable<ChargeCategory> query,
        string? filterText,
        string? name,
        string? alias,
        string? displayName,
        string? code,
        string? description,
        ChargeType? chargeType,
        int? displayOrderMin,
        int? displayOrderMax,
        bool? isActive)
    {
        // isActive null keeps both active and inactive categories, true keeps only active ones and
        // false keeps only inactive ones. chargeType is an exact match, but Code is a substring
        // test, so code "01" also matches "A010". filterText is ORed over five text columns and
        // ANDed with the other criteria.
        return query
            .WhereIf(!string.IsNullOrWhiteSpace(filterText), e => e.Name!.Contains(filterText!) || e.Alias!.Contains(filterText!) || e.DisplayName!.Contains(filterText!) || e.Code!.Contains(filterText!) || e.Description!.Contains(filterText!))
            .WhereIf(!string.IsNullOrWhiteSpace(name), e => e.Name!.Contains(name!))
            .WhereIf(!string.IsNullOrWhiteSpace(alias), e => e.Alias!.Contains(alias!))
            .WhereIf(!string.IsNullOrWhiteSpace(displayName), e => e.DisplayName!.Contains(displayName!))
            .WhereIf(!string.IsNullOrWhiteSpace(code), e => e.Code!.Contains(code!))
            .WhereIf(!string.IsNullOrWhiteSpace(description), e => e.Description!.Contains(description!))
            .WhereIf(chargeType.HasValue, e => e.ChargeType == chargeType)
            .WhereIf(displayOrderMin.HasValue, e => e.DisplayOrder >= displayOrderMin)
            .WhereIf(displayOrderMax.HasValue, e => e.DisplayOrder <= displayOrderMax)
            .WhereIf(isActive.HasValue, e => e.IsActive == isActive);
    }
}
