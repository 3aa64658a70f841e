/*
 * Defines the query contract for StatementItem rows, and EfCoreStatementItemRepository implements
 * it with EF Core. A single lookup returns one item together with its operator user. A paged list
 * and a count take the same optional filters, so a caller can fetch one page and the matching
 * total by passing identical arguments to both.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Volo.Abp.Domain.Repositories;

namespace Zaltavan.FM.Accounts;

public interface IStatementItemRepository : IRepository<StatementItem, Guid>
{
    /// <summary>
    /// The implementation loads the item with GetAsync, which throws when no item has this id. It
    /// then looks up TransactionOperator separately, and that lookup may come back null.
    /// </summary>
    Task<StatementItemWithNavigationProperties> GetWithNavigationPropertiesAsync(Guid id);

    /// <summary>
    /// With the defaults of skip 0 and take int.MaxValue, every matching row comes back. Each row
    /// is wrapped with only StatementItem filled in.
    /// </summary>
    Task<List<StatementItemWithNavigationProperties>> GetListWithNavigationPropertiesAsync(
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
        int skipCount = 0);

    /// <summary>
    /// Keep this parameter list identical to the list method's filters. Otherwise the total will
    /// disagree with the pages.
    /// </summary>
    Task<long> GetCountAsync(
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
        Guid? statementId = null);
}
