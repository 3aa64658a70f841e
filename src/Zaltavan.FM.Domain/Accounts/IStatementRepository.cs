/*
 * Defines filtered list and count queries for Statement aggregates, on top of the standard
 * repository. Both methods take the same filter arguments in the same order, mirroring Statement's
 * properties. A caller gets the total behind a paged list by repeating the same filters without
 * sorting and paging. Range fields come as Min and Max pairs. Text fields, statementType and
 * statementResult are single values.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Volo.Abp.Domain.Repositories;

namespace Zaltavan.FM.Accounts;

public interface IStatementRepository : IRepository<Statement, Guid>
{
    /// <summary>
    /// Every filter is optional. Paging defaults to skipping nothing and taking int.MaxValue, so a
    /// call with no arguments asks for every statement. Sorting is a string, as in
    /// EfCoreAccountBookRepository, where it goes to a dynamic OrderBy.
    /// </summary>
    Task<List<Statement>> GetListAsync(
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
        int skipCount = 0);

    /// <summary>
    /// Keep these parameters in step with GetListAsync. A filter added to one method and not the
    /// other makes the total disagree with the pages.
    /// </summary>
    Task<long> GetCountAsync(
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
        DateTime? statementDateMax = null);
}
