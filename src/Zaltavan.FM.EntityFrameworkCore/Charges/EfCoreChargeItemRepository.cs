/*
 * Queries charge items and pairs each with its payment method and charge category; single lookups
 * also add the identity users it refers to. ApplyFilter first narrows the ChargeItem set.
 * GetQueryForNavigationPropertiesAsync then left-joins PaymentMethods and ChargeCategories on Id
 * and projects into ChargeItemWithNavigationProperties, which the list method sorts and pages.
 * GetCountAsync counts the filtered charge items without the joins. A key-based left join neither
 * drops nor duplicates an item, so that count equals the joined total.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Dynamic.Core;
using System.Threading.Tasks;
using Microsoft.EntityFrameworkCore;
using Volo.Abp.Domain.Entities;
using Volo.Abp.Domain.Repositories.EntityFrameworkCore;
using Volo.Abp.Identity;
using Zaltavan.FM.EntityFrameworkCore;

namespace Zaltavan.FM.Charges;

public class EfCoreChargeItemRepository : EfCoreRepository<FMDbContext, ChargeItem, Guid>, IChargeItemRepository
{
    public EfCoreChargeItemRepository(FMDbContext dbContext)
        : base(dbContext)
    {
    }

    /// <summary>
    /// Loads one charge item with its related records and throws ABP's EntityNotFoundException when
    /// no item has that id. Users are resolved after the main query with nine FindAsync calls on
    /// the IdentityUser set, which exists here because FMDbContext configures Identity. FindAsync
    /// returns an already tracked user without querying; otherwise each call is a separate database
    /// round trip. An id with no matching user leaves that property null.
    /// </summary>
    public virtual async Task<ChargeItemWithNavigationProperties> GetWithNavigationPropertiesAsync(Guid id)
    {
        // Filtering by id before the joins limits the joined query to at most one charge item.
        var query = await GetQueryForNavigationPropertiesAsync((await GetQueryableAsync()).Where(e => e.Id == id));
        var result = await query.FirstOrDefaultAsync() ?? throw new EntityNotFoundException(typeof(ChargeItem), id);
        var users = (await GetDbContextAsync()).Set<IdentityUser>();
        var chargeItem = result.ChargeItem;
        // The lookups are awaited one after another because a DbContext does not allow concurrent
        // operations, so they cannot run in parallel on this context.
        result.Payer = await users.FindAsync(chargeItem.PayerId);
        result.Payee = await users.FindAsync(chargeItem.PayeeId);
        result.OperatorUser = await users.FindAsync(chargeItem.OperatorId);
        result.Verifier = await users.FindAsync(chargeItem.VerifierId);
        result.Cashier = await users.FindAsync(chargeItem.CashierId);
        result.Clerk = await users.FindAsync(chargeItem.ClerkId);
        result.AccountingSupervisor = await users.FindAsync(chargeItem.AccountingSupervisorId);
        // Creator and Modifier come from ABP's audit fields, CreatorId and LastModifierId, rather
        // than from a role column of the charge item.
        result.Creator = await users.FindAsync(chargeItem.CreatorId);
        result.Modifier = await users.FindAsync(chargeItem.LastModifierId);
        return result;
    }

    /// <summary>
    /// Returns one page of charge items with PaymentMethod and ChargeCategory filled in. This
    /// method does not set the user properties; only GetWithNavigationPropertiesAsync loads them.
    /// </summary>
    public virtual async Task<List<ChargeItemWithNavigationProperties>> GetListWithNavigationPropertiesAsync(
        string? filterText = null,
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
        // Filtering runs on ChargeItem before the join, so every criterion refers to charge item
        // columns. None of them can filter on payment method or category fields.
        var query = await GetQueryForNavigationPropertiesAsync(ApplyFilter(await GetQueryableAsync(), filterText, name, alias, serialNumber, chargeType, chargeDateMin, chargeDateMax, accruedMin, accruedMax, actualMin, actualMax, description, transactionNumber, transactionTimeMin, transactionTimeMax, isAccountChecked, accountCheckingTimeMin, accountCheckingTimeMax, accountCheckingNotes, payerId, payeeId, operatorId, verifierId, cashierId, clerkId, accountingSupervisorId, negativeId, paymentMethodId, chargeCategoryId));
        // Sorting runs on the projected type, so property paths go through its members, as the
        // default does. Examples are "ChargeItem.Name asc" and "ChargeCategory.DisplayOrder asc".
        query = query.OrderBy(string.IsNullOrWhiteSpace(sorting) ? "ChargeItem.ChargeDate desc" : sorting);
        return await query.PageBy(skipCount, maxResultCount).ToListAsync();
    }

    public virtual async Task<long> GetCountAsync(
        string? filterText = null,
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
        // The 29 criteria are passed by position in ApplyFilter's order. Ten of them are Guid?, so
        // a misplaced argument would compile and filter the wrong column.
        var query = ApplyFilter(await GetQueryableAsync(), filterText, name, alias, serialNumber, chargeType, chargeDateMin, chargeDateMax, accruedMin, accruedMax, actualMin, actualMax, description, transactionNumber, transactionTimeMin, transactionTimeMax, isAccountChecked, accountCheckingTimeMin, accountCheckingTimeMax, accountCheckingNotes, payerId, payeeId, operatorId, verifierId, cashierId, clerkId, accountingSupervisorId, negativeId, paymentMethodId, chargeCategoryId);
        return await query.LongCountAsync();
    }

    /// <summary>
    /// Takes an already filtered query, so the single lookup and the list share one join. The sets
    /// come from the same context as the source query, which EF Core needs in order to combine them
    /// into one SQL statement. DefaultIfEmpty makes each join a left outer join. A charge item
    /// whose PaymentMethodId or ChargeCategoryId matches no row is still returned, with that
    /// property null.
    /// </summary>
    protected virtual async Task<IQueryable<ChargeItemWithNavigationProperties>> GetQueryForNavigationPropertiesAsync(IQueryable<ChargeItem> chargeItems)
    {
        var dbContext = await GetDbContextAsync();
        return from chargeItem in chargeItems
               join paymentMethod in dbContext.PaymentMethods on chargeItem.PaymentMethodId equals paymentMethod.Id into paymentMethods
               from paymentMethod in paymentMethods.DefaultIfEmpty()
               join chargeCategory in dbContext.ChargeCategories on chargeItem.ChargeCategoryId equals chargeCategory.Id into chargeCategories
               from chargeCategory in chargeCategories.DefaultIfEmpty()
               select new ChargeItemWithNavigationProperties
               {
                   ChargeItem = chargeItem,
                   PaymentMethod = paymentMethod,
                   ChargeCategory = chargeCategory
               };
    }

    /// <summary>
    /// Internal and static, with every criterion optional, so code in this assembly can apply the
    /// charge-item filter to any IQueryable&lt;ChargeItem&gt; without a repository instance. Unlike
    /// the filters of the other repositories, it cannot be overridden.
    /// </summary>
    internal static IQueryable<ChargeItem> ApplyFilter(
        IQueryable<ChargeItem> query,
        string? filterText = null,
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
        // filterText is ORed over six text columns, and each Guid criterion is an exact equality
        // test. isAccountChecked null keeps both checked and unchecked items, while false keeps
        // only unchecked ones. Ranges are inclusive, so accruedMin 50 with actualMax 40 keeps
        // items accrued at 50 or more whose actual amount is 40 or less. Null or whitespace text
        // criteria are skipped.
        return query
            .WhereIf(!string.IsNullOrWhiteSpace(filterText), e => e.Name!.Contains(filterText!) || e.Alias!.Contains(filterText!) || e.SerialNumber!.Contains(filterText!) || e.Description!.Contains(filterText!) || e.TransactionNumber!.Contains(filterText!) || e.AccountCheckingNotes!.Contains(filterText!))
            .WhereIf(!string.IsNullOrWhiteSpace(name), e => e.Name!.Contains(name!))
            .WhereIf(!string.IsNullOrWhiteSpace(alias), e => e.Alias!.Contains(alias!))
            .WhereIf(!string.IsNullOrWhiteSpace(serialNumber), e => e.SerialNumber!.Contains(serialNumber!))
            .WhereIf(chargeType.HasValue, e => e.ChargeType == chargeType)
            .WhereIf(chargeDateMin.HasValue, e => e.ChargeDate >= chargeDateMin)
            .WhereIf(chargeDateMax.HasValue, e => e.ChargeDate <= chargeDateMax)
            .WhereIf(accruedMin.HasValue, e => e.Accrued >= accruedMin)
            .WhereIf(accruedMax.HasValue, e => e.Accrued <= accruedMax)
            .WhereIf(actualMin.HasValue, e => e.Actual >= actualMin)
            .WhereIf(actualMax.HasValue, e => e.Actual <= actualMax)
            .WhereIf(!string.IsNullOrWhiteSpace(description), e => e.Description!.Contains(description!))
            .WhereIf(!string.IsNullOrWhiteSpace(transactionNumber), e => e.TransactionNumber!.Contains(transactionNumber!))
            .WhereIf(transactionTimeMin.HasValue, e => e.TransactionTime >= transactionTimeMin)
            .WhereIf(transactionTimeMax.HasValue, e => e.TransactionTime <= transactionTimeMax)
            .WhereIf(isAccountChecked.HasValue, e => e.IsAccountChecked == isAccountChecked)
            .WhereIf(accountCheckingTimeMin.HasValue, e => e.AccountCheckingTime >= accountCheckingTimeMin)
            .WhereIf(accountCheckingTimeMax.HasValue, e => e.AccountCheckingTime <= accountCheckingTimeMax)
            .WhereIf(!string.IsNullOrWhiteSpace(accountCheckingNotes), e => e.AccountCheckingNotes!.Contains(accountCheckingNotes!))
            .WhereIf(payerId.HasValue, e => e.PayerId == payerId)
            .WhereIf(payeeId.HasValue, e => e.PayeeId == payeeId)
            .WhereIf(operatorId.HasValue, e => e.OperatorId == operatorId)
            .WhereIf(verifierId.HasValue, e => e.VerifierId == verifierId)
            .WhereIf(cashierId.HasValue, e => e.CashierId == cashierId)
            .WhereIf(clerkId.HasValue, e => e.ClerkId == clerkId)
            .WhereIf(accountingSupervisorId.HasValue, e => e.AccountingSupervisorId == accountingSupervisorId)
            .WhereIf(negativeId.HasValue, e => e.NegativeId == negativeId)
            .WhereIf(paymentMethodId.HasValue, e => e.PaymentMethodId == paymentMethodId)
            .WhereIf(chargeCategoryId.HasValue, e => e.ChargeCategoryId == chargeCategoryId);
    }
}
