/*
 * Searches fiscal years by optional criteria, with ordering and paging, in the FM database
 * context. GetListAsync and GetCountAsync share ApplyFilter, so the count matches the paged rows.
 * By default, the latest StartDate comes first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Dynamic.Core;
using System.Threading.Tasks;
using Microsoft.EntityFrameworkCore;
using Volo.Abp.Domain.Repositories.EntityFrameworkCore;
using Zaltavan.FM.EntityFrameworkCore;

namespace Zaltavan.FM.FiscalYears;

public class EfCoreFiscalYearRepository : EfCoreRepository<FMDbContext, FiscalYear, Guid>, IFiscalYearRepository
{
    public EfCoreFiscalYearRepository(FMDbContext dbContext)
        : base(dbContext)
    {
    }

    /// <summary>
    /// Returns one page of matching fiscal years. The default skipCount and maxResultCount return
    /// every match.
    /// </summary>
    public virtual async Task<List<FiscalYear>> GetListAsync(
        string? filterText = null,
        string? name = null,
        string? alias = null,
        string? displayName = null,
        string? code = null,
        DateTime? startDateMin = null,
        DateTime? startDateMax = null,
        DateTime? endDateMin = null,
        DateTime? endDateMax = null,
        bool? isActive = null,
        string? sorting = null,
        int maxResultCount = int.MaxValue,
        int skipCount = 0)
    {
        var query = ApplyFilter(await GetQueryableAsync(), filterText, name, alias, displayName, code, startDateMin, startDateMax, endDateMin, endDateMax, isActive);
        // A custom sorting string must name FiscalYear properties in Dynamic LINQ form, such as
        // "Code asc".
        query = query.OrderBy(string.IsNullOrWhiteSpace(sorting) ? "StartDate desc" : sorting);
        return await query.PageBy(skipCount, maxResultCount).ToListAsync();
    }

    public virtual async Task<long> GetCountAsync(
        string? filterText = null,
        string? name = null,
        string? alias = null,
        string? displayName = null,
        string? code = null,
        DateTime? startDateMin = null,
        DateTime? startDateMax = null,
        DateTime? endDateMin = null,
        DateTime? endDateMax = null,
        bool? isActive = null)
    {
        // Uses the same filter as GetListAsync, without ordering or paging, so the total fits the
        // pages.
        var query = ApplyFilter(await GetQueryableAsync(), filterText, name, alias, displayName, code, startDateMin, startDateMax, endDateMin, endDateMax, isActive);
        return await query.LongCountAsync();
    }

    protected virtual IQueryable<FiscalYear> ApplyFilter(
        IQueryable<FiscalYear> query,
        string? filterText,
        string? name,
        string? alias,
        string? displayName,
        string? code,
        DateTime? startDateMin,
        DateTime? startDateMax,
        DateTime? endDateMin,
        DateTime? endDateMax,
        bool? isActive)
    {
        // All bounds are inclusive and independent. To find years overlapping a span, pass
        // startDateMax as the span's end and endDateMin as its start. isActive null keeps both
        // active and inactive years. filterText is ORed over Name, Alias, DisplayName and Code,
        // and whitespace-only text is ignored.
        return query
            .WhereIf(!string.IsNullOrWhiteSpace(filterText), e => e.Name!.Contains(filterText!) || e.Alias!.Contains(filterText!) || e.DisplayName!.Contains(filterText!) || e.Code!.Contains(filterText!))
            .WhereIf(!string.IsNullOrWhiteSpace(name), e => e.Name!.Contains(name!))
            .WhereIf(!string.IsNullOrWhiteSpace(alias), e => e.Alias!.Contains(alias!))
            .WhereIf(!string.IsNullOrWhiteSpace(displayName), e => e.DisplayName!.Contains(displayName!))
            .WhereIf(!string.IsNullOrWhiteSpace(code), e => e.Code!.Contains(code!))
            .WhereIf(startDateMin.HasValue, e => e.StartDate >= startDateMin)
            .WhereIf(startDateMax.HasValue, e => e.StartDate <= startDateMax)
            .WhereIf(endDateMin.HasValue, e => e.EndDate >= endDateMin)
            .WhereIf(endDateMax.HasValue, e => e.EndDate <= endDateMax)
            .WhereIf(isActive.HasValue, e => e.IsActive == isActive);
    }
}
