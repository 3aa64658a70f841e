/*
 * Serves StatementItem queries over EF Core. A single-item lookup returns the item with its
 * operator user. A filtered list returns wrapper objects sorted and paged by a dynamic string. A
 * count reuses the same filter. ApplyFilter is the one place the WHERE conditions are built, so
 * the list and the count always agree on which rows match.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Dynamic.Core;
using System.Threading.Tasks;
using Microsoft.EntityFrameworkCore;
using Volo.Abp.Domain.Repositories.EntityFrameworkCore;
using Volo.Abp.Identity;
using Zaltavan.FM.EntityFrameworkCore;

namespace Zaltavan.FM.Accounts;

/// <summary>
/// The EfCoreRepository base supplies the GetAsync, GetQueryableAsync and GetDbContextAsync calls
/// used below.
/// </summary>
public class EfCoreStatementItemRepository : EfCoreRepository<FMDbContext, StatementItem, Guid>, IStatementItemRepository
{
    public EfCoreStatementItemRepository(FMDbContext dbContext)
        : base(dbContext)
    {
    }

    public virtual async Task<StatementItemWithNavigationProperties> GetWithNavigationPropertiesAsync(Guid id)
    {
        // GetAsync throws when the id is unknown, so the operator lookup runs only for an existing
        // item.
        var statementItem = await GetAsync(id);
        // The operator is fetched by key with FindAsync on the IdentityUser set in a second step.
        // It comes back null when no user has that id.
        return new StatementItemWithNavigationProperties
        {
            StatementItem = statementItem,
            TransactionOperator = await (await GetDbContextAsync()).Set<IdentityUser>().FindAsync(statementItem.TransactionOperatorId)
        };
    }

    public virtual async Task<List<StatementItemWithNavigationProperties>> GetListWithNavigationPropertiesAsync(
        string? filterText = null,
        DateTime? accountDateMin = null,
        DateTime? accountDateMax = null,
        DateTime? transactionDateMin = null,
        DateTime? transactionDateMax = null,
        Guid? transactionMethodId = null,
        Guid? voucherCategoryId = null,
        Guid? voucherId = null,
        string? voucherNumber = null,
        string? transactionNumber = null,
        string? summary = null,
        decimal? debitAmountMin = null,
        decimal? debitAmountMax = null,
        decimal? creditAmountMin = null,
        decimal? creditAmountMax = null,
        decimal? balanceMin = null,
        decimal? balanceMax = null,
        Guid? transactionOperatorId = null,
        Guid? statementId = null,
        string? sorting = null,
        int maxResultCount = int.MaxValue,
        int skipCount = 0)
    {
        // Filters apply to the entity query before each row is wrapped. The projection sets only
        // StatementItem, so TransactionOperator is null in every list result.
        var query = ApplyFilter(await GetQueryableAsync(), filterText, accountDateMin, accountDateMax, transactionDateMin, transactionDateMax, transactionMethodId, voucherCategoryId, voucherId, voucherNumber, transactionNumber, summary, debitAmountMin, debitAmountMax, creditAmountMin, creditAmountMax, balanceMin, balanceMax, transactionOperatorId, statementId)
            .Select(statementItem => new StatementItemWithNavigationProperties { StatementItem = statementItem });
        // Sorting happens after the projection, so property paths go through the wrapper. The
        // default sorts by StatementItem.AccountDate, newest first. A caller's string needs the
        // same prefix, for example "StatementItem.Balance asc".
        query = query.OrderBy(string.IsNullOrWhiteSpace(sorting) ? "StatementItem.AccountDate desc" : sorting);
        // PageBy applies skipCount and then maxResultCount after ordering. For example, skip 20
        // with take 10 returns rows 21 to 30 of the sorted set.
        return await query.PageBy(skipCount, maxResultCount).ToListAsync();
    }

    public virtual async Task<long> GetCountAsync(
        string? filterText = null,
        DateTime? accountDateMin = null,
        DateTime? accountDateMax = null,
        DateTime? transactionDateMin = null,
        DateTime? transactionDateMax = null,
        Guid? transactionMethodId = null,
        Guid? voucherCategoryId = null,
        Guid? voucherId = null,
        string? voucherNumber = null,
        string? transactionNumber = null,
        string? summary = null,
        decimal? debitAmountMin = null,
        decimal? debitAmountMax = null,
        decimal? creditAmountMin = null,
        decimal? creditAmountMax = null,
        decimal? balanceMin = null,
        decimal? balanceMax = null,
        Guid? transactionOperatorId = null,
        Guid? statementId = null)
    {
        // Uses the same ApplyFilter without projection, sorting or paging. The count therefore
        // equals the total the list pages through for the same filters.
        var query = ApplyFilter(await GetQueryableAsync(), filterText, accountDateMin, accountDateMax, transactionDateMin, transactionDateMax, transactionMethodId, voucherCategoryId, voucherId, voucherNumber, transactionNumber, summary, debitAmountMin, debitAmountMax, creditAmountMin, creditAmountMax, balanceMin, balanceMax, transactionOperatorId, statementId);
        return await query.LongCountAsync();
    }

    /// <summary>
    /// To add a filter, add a parameter here, to both public methods, and to
    /// IStatementItemRepository, so the list and the count stay aligned.
    /// </summary>
    protected virtual IQueryable<StatementItem> ApplyFilter(
        IQueryable<StatementItem> query,
        string? filterText,
        DateTime? accountDateMin,
        DateTime? accountDateMax,
        DateTime? transactionDateMin,
        DateTime? transactionDateMax,
        Guid? transactionMethodId,
        Guid? voucherCategoryId,
        Guid? voucherId,
        string? voucherNumber,
        string? transactionNumber,
        string? summary,
        decimal? debitAmountMin,
        decimal? debitAmountMax,
        decimal? creditAmountMin,
        decimal? creditAmountMax,
        decimal? balanceMin,
        decimal? balanceMax,
        Guid? transactionOperatorId,
        Guid? statementId)
    {
        // Conditions chain with AND, and each applies only when its argument is non-blank or has a
        // value. filterText matches when VoucherNumber, TransactionNumber or Summary contains it,
        // while voucherNumber, transactionNumber and summary each narrow a single field. Id
        // filters are exact matches. Bounds are inclusive: debitAmountMin 100 with debitAmountMax
        // 500 keeps debits of 100 and 500 but drops 99 and 501. DebitAmount, CreditAmount and
        // Balance are nullable, so a row with a null amount fails any bound on that amount.
        // Queries without such a bound still return it.
        return query
            .WhereIf(!string.IsNullOrWhiteSpace(filterText), e => e.VoucherNumber!.Contains(filterText!) || e.TransactionNumber!.Contains(filterText!) || e.Summary!.Contains(filterText!))
            .WhereIf(accountDateMin.HasValue, e => e.AccountDate >= accountDateMin)
            .WhereIf(accountDateMax.HasValue, e => e.AccountDate <= accountDateMax)
            .WhereIf(transactionDateMin.HasValue, e => e.TransactionDate >= transactionDateMin)
            .WhereIf(transactionDateMax.HasValue, e => e.TransactionDate <= transactionDateMax)
            .WhereIf(transactionMethodId.HasValue, e => e.TransactionMethodId == transactionMethodId)
            .WhereIf(voucherCategoryId.HasValue, e => e.VoucherCategoryId == voucherCategoryId)
            .WhereIf(voucherId.HasValue, e => e.VoucherId == voucherId)
            .WhereIf(!string.IsNullOrWhiteSpace(voucherNumber), e => e.VoucherNumber!.Contains(voucherNumber!))
            .WhereIf(!string.IsNullOrWhiteSpace(transactionNumber), e => e.TransactionNumber!.Contains(transactionNumber!))
            .WhereIf(!string.IsNullOrWhiteSpace(summary), e => e.Summary!.Contains(summary!))
            .WhereIf(debitAmountMin.HasValue, e => e.DebitAmount >= debitAmountMin)
            .WhereIf(debitAmountMax.HasValue, e => e.DebitAmount <= debitAmountMax)
            .WhereIf(creditAmountMin.HasValue, e => e.CreditAmount >= creditAmountMin)
            .WhereIf(creditAmountMax.HasValue, e => e.CreditAmount <= creditAmountMax)
            .WhereIf(balanceMin.HasValue, e => e.Balance >= balanceMin)
            .WhereIf(balanceMax.HasValue, e => e.Balance <= balanceMax)
            .WhereIf(transactionOperatorId.HasValue, e => e.TransactionOperatorId == transactionOperatorId)
            .WhereIf(statementId.HasValue, e => e.StatementId == statementId);
    }
}
