/*
 * Queries payment methods from the FMDbContext set with optional filters, a dynamic sort and
 * paging, and counts the rows that match the same filters. GetListAsync and GetCountAsync both
 * hand their filter arguments to ApplyFilter. A page and its total therefore agree when a caller
 * passes both calls the same values. Each filter applies only when its value is given, so a call
 * with no arguments returns every row, ordered by DisplayOrder.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Dynamic.Core;
using System.Threading.Tasks;
using Microsoft.EntityFrameworkCore;
using Volo.Abp.Domain.Repositories.EntityFrameworkCore;
using Zaltavan.FM.EntityFrameworkCore;

namespace Zaltavan.FM.Payments;

public class EfCorePaymentMethodRepository : EfCoreRepository<FMDbContext, PaymentMethod, Guid>, IPaymentMethodRepository
{
    public EfCorePaymentMethodRepository(FMDbContext dbContext)
        : base(dbContext)
    {
    }

    /// <summary>
    /// Filters first, then sorts, then pages, so skip and take act on the sorted rows. The
    /// defaults, skip 0 and take int.MaxValue, return all matches.
    /// </summary>
    public virtual async Task<List<PaymentMethod>> GetListAsync(
        string? filterText = null,
        string? name = null,
        string? alias = null,
        string? displayName = null,
        string? description = null,
        decimal? additionalFeeMin = null,
        decimal? additionalFeeMax = null,
        bool? additionalFeeByPercentage = null,
        int? displayOrderMin = null,
        int? displayOrderMax = null,
        bool? isActive = null,
        string? sorting = null,
        int maxResultCount = int.MaxValue,
        int skipCount = 0)
    {
        var query = ApplyFilter(await GetQueryableAsync(), filterText, name, alias, displayName, description, additionalFeeMin, additionalFeeMax, additionalFeeByPercentage, displayOrderMin, displayOrderMax, isActive);
        // sorting is a System.Linq.Dynamic.Core expression string such as "Name desc" or
        // "DisplayOrder asc, Name asc". A null, empty or blank value falls back to ascending
        // DisplayOrder. A property name that PaymentMethod does not have makes the dynamic parser
        // throw.
        query = query.OrderBy(string.IsNullOrWhiteSpace(sorting) ? "DisplayOrder asc" : sorting);
        // PageBy skips skipCount rows and takes maxResultCount. For example, skip 20 and take 10
        // give the 21st to 30th sorted rows.
        return await query.PageBy(skipCount, maxResultCount).ToListAsync();
    }

    /// <summary>
    /// Uses the same filter chain with no sort or paging, which gives the total that goes with a
    /// page from GetListAsync.
    /// </summary>
    public virtual async Task<long> GetCountAsync(
        string? filterText = null,
        string? name = null,
        string? alias = null,
        string? displayName = null,
        string? description = null,
        decimal? additionalFeeMin = null,
        decimal? additionalFeeMax = null,
        bool? additionalFeeByPercentage = null,
        int? displayOrderMin = null,
        int? displayOrderMax = null,
        bool? isActive = null)
    {
        var query = ApplyFilter(await GetQueryableAsync(), filterText, name, alias, displayName, description, additionalFeeMin, additionalFeeMax, additionalFeeByPercentage, displayOrderMin, displayOrderMax, isActive);
        return await query.LongCountAsync();
    }

    /// <summary>
    /// Each WhereIf adds its condition only when its flag is true, so null or blank text and null
    /// numbers leave the query unchanged. Conditions that are added combine with AND. The Min and
    /// Max bounds are inclusive and independent: additionalFeeMin 5 with additionalFeeMax 10 keeps
    /// fees from 5 to 10, and a Max alone keeps everything up to it.
    /// </summary>
    protected virtual IQueryable<PaymentMethod> ApplyFilter(
        IQueryable<PaymentMethod> query,
        string? filterText,
        string? name,
        string? alias,
        string? displayName,
        string? description,
        decimal? additionalFeeMin,
        decimal? additionalFeeMax,
        bool? additionalFeeByPercentage,
        int? displayOrderMin,
        int? displayOrderMax,
        bool? isActive)
    {
        // filterText matches when any one of the four text columns contains it. The null-forgiving
        // operators only quiet the compiler. EF Core translates these expressions into SQL, so
        // case sensitivity follows the database.
        return query
            .WhereIf(!string.IsNullOrWhiteSpace(filterText), e => e.Name!.Contains(filterText!) || e.Alias!.Contains(filterText!) || e.DisplayName!.Contains(filterText!) || e.Description!.Contains(filterText!))
            .WhereIf(!string.IsNullOrWhiteSpace(name), e => e.Name!.Contains(name!))
            .WhereIf(!string.IsNullOrWhiteSpace(alias), e => e.Alias!.Contains(alias!))
            .WhereIf(!string.IsNullOrWhiteSpace(displayName), e => e.DisplayName!.Contains(displayName!))
            .WhereIf(!string.IsNullOrWhiteSpace(description), e => e.Description!.Contains(description!))
            .WhereIf(additionalFeeMin.HasValue, e => e.AdditionalFee >= additionalFeeMin)
            .WhereIf(additionalFeeMax.HasValue, e => e.AdditionalFee <= additionalFeeMax)
            .WhereIf(additionalFeeByPercentage.HasValue, e => e.AdditionalFeeByPercentage == additionalFeeByPercentage)
            .WhereIf(displayOrderMin.HasValue, e => e.DisplayOrder >= displayOrderMin)
            .WhereIf(displayOrderMax.HasValue, e => e.DisplayOrder <= displayOrderMax)
            .WhereIf(isActive.HasValue, e => e.IsActive == isActive);
    }
}
