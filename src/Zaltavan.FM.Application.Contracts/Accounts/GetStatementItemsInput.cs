/*
 * Paged, sorted query for statement items; IStatementItemAppService takes it for both the item
 * list and the summary, so one set of filters serves both.
 */
using System;
using Volo.Abp.Application.Dtos;

namespace Zaltavan.FM.Accounts;

public class GetStatementItemsInput : PagedAndSortedResultRequestDto
{
    public string? FilterText { get; set; }
    /// <summary>
    /// Dates and amounts are filtered as nullable Min and Max pairs, one pair for each date and
    /// amount field of StatementItemDto.
    /// </summary>
    public DateTime? AccountDateMin { get; set; }
    public DateTime? AccountDateMax { get; set; }
    public DateTime? TransactionDateMin { get; set; }
    public DateTime? TransactionDateMax { get; set; }
    public Guid? TransactionMethodId { get; set; }
    public Guid? VoucherCategoryId { get; set; }
    public Guid? VoucherId { get; set; }
    public string? VoucherNumber { get; set; }
    public string? TransactionNumber { get; set; }
    public string? Summary { get; set; }
    public decimal? DebitAmountMin { get; set; }
    public decimal? DebitAmountMax { get; set; }
    public decimal? CreditAmountMin { get; set; }
    public decimal? CreditAmountMax { get; set; }
    public decimal? BalanceMin { get; set; }
    public decimal? BalanceMax { get; set; }
    public Guid? TransactionOperatorId { get; set; }
    /// <summary>
    /// Matches StatementItemDto.StatementId, the statement the items belong to.
    /// </summary>
    public Guid? StatementId { get; set; }
}
