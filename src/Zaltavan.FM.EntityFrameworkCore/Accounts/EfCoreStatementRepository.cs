/*
 * Builds filtered, sorted and paged queries over statements in the FM database context.
 * GetListAsync and GetCountAsync both start from the repository's queryable and pass the same
 * criteria through ApplyFilter, so a count taken with identical arguments equals the number of
 * rows that paging walks through. ApplyFilter adds one condition for each supplied criterion and
 * joins them with AND. Nothing reaches the database until ToListAsync or LongCountAsync runs the
 * composed query.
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

/// <summary>
/// Repository for Statement entities keyed by Guid. The standard create, read, update and delete
/// operations come from ABP's EfCoreRepository base, and this class adds the multi-criteria search.
/// </summary>
public class EfCoreStatementRepository : EfCoreRepository<FMDbContext, Statement, Guid>, IStatementRepository
{
    public EfCoreStatementRepository(FMDbContext dbContext)
        : base(dbContext)
    {
    }

    /// <summary>
    /// Returns one page of matching statements. With the defaults of skipCount 0 and maxResultCount
    /// int.MaxValue, the whole filtered set comes back.
    /// </summary>
    public virtual async Task<List<Statement>> GetListAsync(
        string? filterText = null,
        string? name = null,
        string? alias = null,
        string? displayName = null,
        DateTime? checkingDateTimeMin = null,
        DateTime? checkingDateTimeMax = null,
        DateTime? beginTimeMin = null,
        DateTime? beginTimeMax = null,
        DateTime? endTimeMin = null,
        DateTime? endTimeMax = null,
        string? serialNumber = null,
        string? currency = null,
        decimal? beginningBalanceMin = null,
        decimal? beginningBalanceMax = null,
        decimal? endingBalanceMin = null,
        decimal? endingBalanceMax = null,
        decimal? incomeTotalMin = null,
        decimal? incomeTotalMax = null,
        decimal? expenseTotalMin = null,
        decimal? expenseTotalMax = null,
        decimal? balanceMin = null,
        decimal? balanceMax = null,
        int? statementType = null,
        int? statementResult = null,
        string? resultRemark = null,
        string? description = null,
        DateTime? statementDateMin = null,
        DateTime? statementDateMax = null,
        string? sorting = null,
        int maxResultCount = int.MaxValue,
        int skipCount = 0)
    {
        // Each Min/Max pair is an inclusive range, and either end may be null to leave that side
        // open. For example, balanceMin 100 with balanceMax null keeps every statement whose
        // Balance is 100 or more.
        var query = ApplyFilter(await GetQueryableAsync(), filterText, name, alias, displayName, checkingDateTimeMin, checkingDateTimeMax, beginTimeMin, beginTimeMax, endTimeMin, endTimeMax, serialNumber, currency, beginningBalanceMin, beginningBalanceMax, endingBalanceMin, endingBalanceMax, incomeTotalMin, incomeTotalMax, expenseTotalMin, expenseTotalMax, balanceMin, balanceMax, statementType, statementResult, resultRemark, description, statementDateMin, statementDateMax);
        // System.Linq.Dynamic.Core parses the sorting text as Statement property names with
        // optional asc or desc, such as "Name asc, StatementDate desc". Null or whitespace falls
        // back to the newest StatementDate first.
        query = query.OrderBy(string.IsNullOrWhiteSpace(sorting) ? "StatementDate desc" : sorting);
        // PageBy skips skipCount rows and then takes maxResultCount. With skipCount 20 and
        // maxResultCount 10, rows 21 to 30 of the sorted result are returned.
        return await query.PageBy(skipCount, maxResultCount).ToListAsync();
    }

    /// <summary>
    /// Counts statements matching the same criteria as GetListAsync, without sorting or paging,
    /// giving the total a paged caller needs.
    /// </summary>
    public virtual async Task<long> GetCountAsync(
        string? filterText = null,
        string? name = null,
        string? alias = null,
        string? displayName = null,
        DateTime? checkingDateTimeMin = null,
        DateTime? checkingDateTimeMax = null,
        DateTime? beginTimeMin = null,
        DateTime? beginTimeMax = null,
        DateTime? endTimeMin = null,
        DateTime? endTimeMax = null,
        string? serialNumber = null,
        string? currency = null,
        decimal? beginningBalanceMin = null,
        decimal? beginningBalanceMax = null,
        decimal? endingBalanceMin = null,
        decimal? endingBalanceMax = null,
        decimal? incomeTotalMin = null,
        decimal? incomeTotalMax = null,
        decimal? expenseTotalMin = null,
        decimal? expenseTotalMax = null,
        decimal? balanceMin = null,
        decimal? balanceMax = null,
        int? statementType = null,
        int? statementResult = null,
        string? resultRemark = null,
        string? description = null,
        DateTime? statementDateMin = null,
        DateTime? statementDateMax = null)
    {
        // The arguments are passed by position in the same order as in GetListAsync. Swapping two
        // of the same type, such as two DateTime? bounds, would still compile but would filter the
        // wrong column.
        var query = ApplyFilter(await GetQueryableAsync(), filterText, name, alias, displayName, checkingDateTimeMin, checkingDateTimeMax, beginTimeMin, beginTimeMax, endTimeMin, endTimeMax, serialNumber, currency, beginningBalanceMin, beginningBalanceMax, endingBalanceMin, endingBalanceMax, incomeTotalMin, incomeTotalMax, expenseTotalMin, expenseTotalMax, balanceMin, balanceMax, statementType, statementResult, resultRemark, description, statementDateMin, statementDateMax);
        // LongCountAsync returns a long, so totals above int.MaxValue are still reported.
        return await query.LongCountAsync();
    }

    /// <summary>
    /// Because ApplyFilter is protected virtual, a derived repository can override it, and both
    /// public methods then use the override.
    /// </summary>
    protected virtual IQueryable<Statement> ApplyFilter(
        IQueryable<Statement> query,
        string? filterText,
        string? name,
        string? alias,
        string? displayName,
        DateTime? checkingDateTimeMin,
        DateTime? checkingDateTimeMax,
        DateTime? beginTimeMin,
        DateTime? beginTimeMax,
        DateTime? endTimeMin,
        DateTime? endTimeMax,
        string? serialNumber,
        string? currency,
        decimal? beginningBalanceMin,
        decimal? beginningBalanceMax,
        decimal? endingBalanceMin,
        decimal? endingBalanceMax,
        decimal? incomeTotalMin,
        decimal? incomeTotalMax,
        decimal? expenseTotalMin,
        decimal? expenseTotalMax,
        decimal? balanceMin,
        decimal? balanceMax,
        int? statementType,
        int? statementResult,
        string? resultRemark,
        string? description,
        DateTime? statementDateMin,
        DateTime? statementDateMax)
    {
        // WhereIf from ABP adds a condition only when its first argument is true, so null bounds
        // and null, empty or whitespace-only text are ignored. Text criteria are untrimmed
        // substring tests: " cash" only matches values containing that leading space. A row whose
        // column is null cannot satisfy that column's Contains test. filterText is ORed across
        // seven text columns and then ANDed with the rest. If statementDateMin is later than
        // statementDateMax, no row can match.
        return query
            .WhereIf(!string.IsNullOrWhiteSpace(filterText), e => e.Name!.Contains(filterText!) || e.Alias!.Contains(filterText!) || e.DisplayName!.Contains(filterText!) || e.SerialNumber!.Contains(filterText!) || e.Currency!.Contains(filterText!) || e.ResultRemark!.Contains(filterText!) || e.Description!.Contains(filterText!))
            .WhereIf(!string.IsNullOrWhiteSpace(name), e => e.Name!.Contains(name!))
            .WhereIf(!string.IsNullOrWhiteSpace(alias), e => e.Alias!.Contains(alias!))
            .WhereIf(!string.IsNullOrWhiteSpace(displayName), e => e.DisplayName!.Contains(displayName!))
            .WhereIf(checkingDateTimeMin.HasValue, e => e.CheckingDateTime >= checkingDateTimeMin)
            .WhereIf(checkingDateTimeMax.HasValue, e => e.CheckingDateTime <= checkingDateTimeMax)
            .WhereIf(beginTimeMin.HasValue, e => e.BeginTime >= beginTimeMin)
            .WhereIf(beginTimeMax.HasValue, e => e.BeginTime <= beginTimeMax)
            .WhereIf(endTimeMin.HasValue, e => e.EndTime >= endTimeMin)
            .WhereIf(endTimeMax.HasValue, e => e.EndTime <= endTimeMax)
            .WhereIf(!string.IsNullOrWhiteSpace(serialNumber), e => e.SerialNumber!.Contains(serialNumber!))
            .WhereIf(!string.IsNullOrWhiteSpace(currency), e => e.Currency!.Contains(currency!))
            .WhereIf(beginningBalanceMin.HasValue, e => e.BeginningBalance >= beginningBalanceMin)
            .WhereIf(beginningBalanceMax.HasValue, e => e.BeginningBalance <= beginningBalanceMax)
            .WhereIf(endingBalanceMin.HasValue, e => e.EndingBalance >= endingBalanceMin)
            .WhereIf(endingBalanceMax.HasValue, e => e.EndingBalance <= endingBalanceMax)
            .WhereIf(incomeTotalMin.HasValue, e => e.IncomeTotal >= incomeTotalMin)
            .WhereIf(incomeTotalMax.HasValue, e => e.IncomeTotal <= incomeTotalMax)
            .WhereIf(expenseTotalMin.HasValue, e => e.ExpenseTotal >= expenseTotalMin)
            .WhereIf(expenseTotalMax.HasValue, e => e.ExpenseTotal <= expenseTotalMax)
            .WhereIf(balanceMin.HasValue, e => e.Balance >= balanceMin)
            .WhereIf(balanceMax.HasValue, e => e.Balance <= balanceMax)
            .WhereIf(statementType.HasValue, e => e.StatementType == statementType)
            .WhereIf(statementResult.HasValue, e => e.StatementResult == statementResult)
            .WhereIf(!string.IsNullOrWhiteSpace(resultRemark), e => e.ResultRemark!.Contains(resultRemark!))
            .WhereIf(!string.IsNullOrWhiteSpace(description), e => e.Description!.Contains(description!))
            .WhereIf(statementDateMin.HasValue, e => e.StatementDate >= statementDateMin)
            .WhereIf(statementDateMax.HasValue, e => e.StatementDate <= statementDateMax);
    }
}
