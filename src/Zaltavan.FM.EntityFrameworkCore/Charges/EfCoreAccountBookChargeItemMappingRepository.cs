/*
 * EF Core repository for account book to charge item links. Every read filters the link table in
 * ApplyFilter, filters charge items through EfCoreChargeItemRepository.ApplyFilter, then joins
 * both with account books in GetQueryForNavigationProperties. The list sorts and pages that query,
 * the count counts it, and the single fetch throws when no joined row exists.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Dynamic.Core;
using System.Threading.Tasks;
using Microsoft.EntityFrameworkCore;
using Volo.Abp.Domain.Entities;
using Volo.Abp.Domain.Repositories.EntityFrameworkCore;
using Zaltavan.FM.EntityFrameworkCore;

namespace Zaltavan.FM.Charges;

public class EfCoreAccountBookChargeItemMappingRepository : EfCoreRepository<FMDbContext, AccountBookChargeItemMapping, Guid>, IAccountBookChargeItemMappingRepository
{
    public EfCoreAccountBookChargeItemMappingRepository(FMDbContext dbContext)
        : base(dbContext)
    {
    }

    public virtual async Task<AccountBookChargeItemMappingWithNavigationProperties> GetWithNavigationPropertiesAsync(Guid id)
    {
        var dbContext = await GetDbContextAsync();
        // The inner join to ChargeItems means a link whose charge item row is missing yields
        // nothing here.
        var query = GetQueryForNavigationProperties(dbContext, (await GetQueryableAsync()).Where(e => e.Id == id), dbContext.ChargeItems);
        // No row, whether the id is unknown or its charge item is missing, raises
        // EntityNotFoundException for AccountBookChargeItemMapping instead of returning null.
        return await query.FirstOrDefaultAsync() ?? throw new EntityNotFoundException(typeof(AccountBookChargeItemMapping), id);
    }

    public virtual async Task<List<AccountBookChargeItemMappingWithNavigationProperties>> GetListWithNavigationPropertiesAsync(
        string? filterText = null,
        bool? isMain = null,
        int? displayOrderMin = null,
        int? displayOrderMax = null,
        Guid? accountBookId = null,
        Guid? chargeItemId = null,
        string? name = null,
        string? alias = null,
        string? serialNumber = null,
        ChargeType? chargeType = null,
        DateTime? chargeDateMin = null,
        DateTime? chargeDateMax = null,
        decimal? accruedMin = null,
        decimal? accruedMax = null,
        decimal? actualMin = null,
        decimal? actualMax = null,
        string? description = null,
        string? transactionNumber = null,
        DateTime? transactionTimeMin = null,
        DateTime? transactionTimeMax = null,
        bool? isAccountChecked = null,
        DateTime? accountCheckingTimeMin = null,
        DateTime? accountCheckingTimeMax = null,
        string? accountCheckingNotes = null,
        Guid? payerId = null,
        Guid? payeeId = null,
        Guid? operatorId = null,
        Guid? verifierId = null,
        Guid? cashierId = null,
        Guid? clerkId = null,
        Guid? accountingSupervisorId = null,
        Guid? negativeId = null,
        Guid? paymentMethodId = null,
        Guid? chargeCategoryId = null,
        string? sorting = null,
        int maxResultCount = int.MaxValue,
        int skipCount = 0)
    {
        var dbContext = await GetDbContextAsync();
        // Link filters go to ApplyFilter below; filterText and all charge item criteria narrow the
        // ChargeItems side, so the inner join drops links whose charge item fails them.
        var query = GetQueryForNavigationProperties(
            dbContext,
            ApplyFilter(await GetQueryableAsync(), isMain, displayOrderMin, displayOrderMax, accountBookId, chargeItemId),
            EfCoreChargeItemRepository.ApplyFilter(dbContext.ChargeItems, filterText, name, alias, serialNumber, chargeType, chargeDateMin, chargeDateMax, accruedMin, accruedMax, actualMin, actualMax, description, transactionNumber, transactionTimeMin, transactionTimeMax, isAccountChecked, accountCheckingTimeMin, accountCheckingTimeMax, accountCheckingNotes, payerId, payeeId, operatorId, verifierId, cashierId, clerkId, accountingSupervisorId, negativeId, paymentMethodId, chargeCategoryId));
        // Sorting is a Dynamic LINQ string over the joined row, so paths start with
        // AccountBookChargeItemMapping, AccountBook or ChargeItem, as in
        // AccountBookChargeItemMapping.IsMain desc. Null or whitespace gives
        // AccountBookChargeItemMapping.DisplayOrder asc; a path naming no member makes
        // System.Linq.Dynamic.Core throw.
        query = query.OrderBy(string.IsNullOrWhiteSpace(sorting) ? "AccountBookChargeItemMapping.DisplayOrder asc" : sorting);
        // PageBy skips skipCount rows and takes maxResultCount after sorting, so skipCount 20 with
        // maxResultCount 10 returns rows 21 to 30.
        return await query.PageBy(skipCount, maxResultCount).ToListAsync();
    }

    public virtual async Task<long> GetCountAsync(
        string? filterText = null,
        bool? isMain = null,
        int? displayOrderMin = null,
        int? displayOrderMax = null,
        Guid? accountBookId = null,
        Guid? chargeItemId = null,
        string? name = null,
        string? alias = null,
        string? serialNumber = null,
        ChargeType? chargeType = null,
        DateTime? chargeDateMin = null,
        DateTime? chargeDateMax = null,
        decimal? accruedMin = null,
        decimal? accruedMax = null,
        decimal? actualMin = null,
        decimal? actualMax = null,
        string? description = null,
        string? transactionNumber = null,
        DateTime? transactionTimeMin = null,
        DateTime? transactionTimeMax = null,
        bool? isAccountChecked = null,
        DateTime? accountCheckingTimeMin = null,
        DateTime? accountCheckingTimeMax = null,
        string? accountCheckingNotes = null,
        Guid? payerId = null,
        Guid? payeeId = null,
        Guid? operatorId = null,
        Guid? verifierId = null,
        Guid? cashierId = null,
        Guid? clerkId = null,
        Guid? accountingSupervisorId = null,
        Guid? negativeId = null,
        Guid? paymentMethodId = null,
        Guid? chargeCategoryId = null)
    {
        var dbContext = await GetDbContextAsync();
        // Builds exactly the query the list method builds, so the count matches the rows that list
        // pages through; keep the two in step when adding a filter.
        var query = GetQueryForNavigationProperties(
            dbContext,
            ApplyFilter(await GetQueryableAsync(), isMain, displayOrderMin, displayOrderMax, accountBookId, chargeItemId),
            EfCoreChargeItemRepository.ApplyFilter(dbContext.ChargeItems, filterText, name, alias, serialNumber, chargeType, chargeDateMin, chargeDateMax, accruedMin, accruedMax, actualMin, actualMax, description, transactionNumber, transactionTimeMin, transactionTimeMax, isAccountChecked, accountCheckingTimeMin, accountCheckingTimeMax, accountCheckingNotes, payerId, payeeId, operatorId, verifierId, cashierId, clerkId, accountingSupervisorId, negativeId, paymentMethodId, chargeCategoryId));
        return await query.LongCountAsync();
    }

    /// <summary>
    /// Used by every read here: joins links to their charge items and account books and projects
    /// each match into one row holding all three.
    /// </summary>
    protected virtual IQueryable<AccountBookChargeItemMappingWithNavigationProperties> GetQueryForNavigationProperties(
        FMDbContext dbContext,
        IQueryable<AccountBookChargeItemMapping> accountBookChargeItemMappings,
        IQueryable<ChargeItem> chargeItems)
    {
        // Charge items join as an inner join, so a link survives only if chargeItems holds its
        // ChargeItemId; account books join as a left join through into and DefaultIfEmpty, so a
        // link with no matching account book is kept with AccountBook null.
        return from accountBookChargeItemMapping in accountBookChargeItemMappings
               join chargeItem in chargeItems on accountBookChargeItemMapping.ChargeItemId equals chargeItem.Id
               join accountBook in dbContext.AccountBooks on accountBookChargeItemMapping.AccountBookId equals accountBook.Id into accountBooks
               from accountBook in accountBooks.DefaultIfEmpty()
               select new AccountBookChargeItemMappingWithNavigationProperties
               {
                   // These member names are the roots that sorting strings must use.
                   AccountBookChargeItemMapping = accountBookChargeItemMapping,
                   AccountBook = accountBook,
                   ChargeItem = chargeItem
               };
    }

    /// <summary>
    /// Filters on the link's own columns; each criterion applies only when its argument has a
    /// value, so all nulls return the query unchanged.
    /// </summary>
    protected virtual IQueryable<AccountBookChargeItemMapping> ApplyFilter(
        IQueryable<AccountBookChargeItemMapping> query,
        bool? isMain,
        int? displayOrderMin,
        int? displayOrderMax,
        Guid? accountBookId,
        Guid? chargeItemId)
    {
        // Display order bounds are inclusive: displayOrderMin 2 and displayOrderMax 5 keep orders
        // 2, 3, 4 and 5, equal bounds keep one value, and min 5 with max 2 keeps nothing.
        return query
            .WhereIf(isMain.HasValue, e => e.IsMain == isMain)
            .WhereIf(displayOrderMin.HasValue, e => e.DisplayOrder >= displayOrderMin)
            .WhereIf(displayOrderMax.HasValue, e => e.DisplayOrder <= displayOrderMax)
            .WhereIf(accountBookId.HasValue, e => e.AccountBookId == accountBookId)
            .WhereIf(chargeItemId.HasValue, e => e.ChargeItemId == chargeItemId);
    }
}
