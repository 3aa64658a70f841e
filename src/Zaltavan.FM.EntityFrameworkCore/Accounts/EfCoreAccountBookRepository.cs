/*
 * Serves filtered, sorted and paged AccountBook queries over EF Core. GetListAsync and
 * GetCountAsync both pass their arguments to ApplyFilter. The list alone then orders and pages, so
 * the count is the total the pages are drawn from. Sorting is free text parsed at run time by
 * System.Linq.Dynamic.Core.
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

public class EfCoreAccountBookRepository : EfCoreRepository<FMDbContext, AccountBook, Guid>, IAccountBookRepository
{
    public EfCoreAccountBookRepository(FMDbContext dbContext)
        : base(dbContext)
    {
    }

    /// <summary>
    /// Every filter defaults to null or blank, which ApplyFilter treats as absent. Paging defaults
    /// to skip 0 and take int.MaxValue, so a call with no arguments returns all account books.
    /// </summary>
    public virtual async Task<List<AccountBook>> GetListAsync(
        string? filterText = null,
        string? name = null,
        string? alias = null,
        string? displayName = null,
        string? serialNumber = null,
        DateTime? startUsingDateMin = null,
        DateTime? startUsingDateMax = null,
        DateTime? validityBeginDateMin = null,
        DateTime? validityBeginDateMax = null,
        DateTime? validityEndDateMin = null,
        DateTime? validityEndDateMax = null,
        Guid? ownerId = null,
        bool? isActive = null,
        int? displayOrderMin = null,
        int? displayOrderMax = null,
        string? sorting = null,
        int maxResultCount = int.MaxValue,
        int skipCount = 0)
    {
        var query = ApplyFilter(await GetQueryableAsync(), filterText, name, alias, displayName, serialNumber, startUsingDateMin, startUsingDateMax, validityBeginDateMin, validityBeginDateMax, validityEndDateMin, validityEndDateMax, ownerId, isActive, displayOrderMin, displayOrderMax);
        // Without a sort string, books come in ascending DisplayOrder. A supplied string must name
        // AccountBook properties, for example "Name desc". An unknown name fails when it is
        // parsed.
        query = query.OrderBy(string.IsNullOrWhiteSpace(sorting) ? "DisplayOrder asc" : sorting);
        return await query.PageBy(skipCount, maxResultCount).ToListAsync();
    }

    /// <summary>
    /// Runs the same ApplyFilter with no ordering or paging. A filter added to the list must also
    /// be added here, or the totals will drift.
    /// </summary>
    public virtual async Task<long> GetCountAsync(
        string? filterText = null,
        string? name = null,
        string? alias = null,
        string? displayName = null,
        string? serialNumber = null,
        DateTime? startUsingDateMin = null,
        DateTime? startUsingDateMax = null,
        DateTime? validityBeginDateMin = null,
        DateTime? validityBeginDateMax = null,
        DateTime? validityEndDateMin = null,
        DateTime? validityEndDateMax = null,
        Guid? ownerId = null,
        bool? isActive = null,
        int? displayOrderMin = null,
        int? displayOrderMax = null)
    {
        var query = ApplyFilter(await GetQueryableAsync(), filterText, name, alias, displayName, serialNumber, startUsingDateMin, startUsingDateMax, validityBeginDateMin, validityBeginDateMax, validityEndDateMin, validityEndDateMax, ownerId, isActive, displayOrderMin, displayOrderMax);
        return await query.LongCountAsync();
    }

    /// <summary>
    /// Holds the WHERE logic shared by both public methods. Changing a condition here affects the
    /// list and the count together, which keeps them consistent.
    /// </summary>
    protected virtual IQueryable<AccountBook> ApplyFilter(
        IQueryable<AccountBook> query,
        string? filterText,
        string? name,
        string? alias,
        string? displayName,
        string? serialNumber,
        DateTime? startUsingDateMin,
        DateTime? startUsingDateMax,
        DateTime? validityBeginDateMin,
        DateTime? validityBeginDateMax,
        DateTime? validityEndDateMin,
        DateTime? validityEndDateMax,
        Guid? ownerId,
        bool? isActive,
        int? displayOrderMin,
        int? displayOrderMax)
    {
        // Conditions chain with AND, and each is added only when its argument is non-blank or has
        // a value. A whitespace-only string counts as absent. filterText is the broad search: a
        // row matches when Name, Alias, DisplayName or SerialNumber contains it. The name, alias,
        // displayName and serialNumber filters each narrow a single field. Bounds are inclusive:
        // displayOrderMin 1 with displayOrderMax 3 keeps orders 1, 2 and 3 out of 0 to 4. If a min
        // is greater than its max, no row matches.
        return query
            .WhereIf(!string.IsNullOrWhiteSpace(filterText), e => e.Name!.Contains(filterText!) || e.Alias!.Contains(filterText!) || e.DisplayName!.Contains(filterText!) || e.SerialNumber!.Contains(filterText!))
            .WhereIf(!string.IsNullOrWhiteSpace(name), e => e.Name!.Contains(name!))
            .WhereIf(!string.IsNullOrWhiteSpace(alias), e => e.Alias!.Contains(alias!))
            .WhereIf(!string.IsNullOrWhiteSpace(displayName), e => e.DisplayName!.Contains(displayName!))
            .WhereIf(!string.IsNullOrWhiteSpace(serialNumber), e => e.SerialNumber!.Contains(serialNumber!))
            .WhereIf(startUsingDateMin.HasValue, e => e.StartUsingDate >= startUsingDateMin)
            .WhereIf(startUsingDateMax.HasValue, e => e.StartUsingDate <= startUsingDateMax)
            .WhereIf(validityBeginDateMin.HasValue, e => e.ValidityBeginDate >= validityBeginDateMin)
            .WhereIf(validityBeginDateMax.HasValue, e => e.ValidityBeginDate <= validityBeginDateMax)
            .WhereIf(validityEndDateMin.HasValue, e => e.ValidityEndDate >= validityEndDateMin)
            .WhereIf(validityEndDateMax.HasValue, e => e.ValidityEndDate <= validityEndDateMax)
            .WhereIf(ownerId.HasValue, e => e.OwnerId == ownerId)
            .WhereIf(isActive.HasValue, e => e.IsActive == isActive)
            .WhereIf(displayOrderMin.HasValue, e => e.DisplayOrder >= displayOrderMin)
            .WhereIf(displayOrderMax.HasValue, e => e.DisplayOrder <= displayOrderMax);
    }
}
