/*
 * Output shape of one statement line, linked by nullable ids to its statement, transaction method,
 * voucher, voucher category and operator.
 */
using System;
using Volo.Abp.Application.Dtos;

namespace Zaltavan.FM.Accounts;

public class StatementItemDto : FullAuditedEntityDto<Guid>
{
    public DateTime AccountDate { get; set; }
    public DateTime TransactionDate { get; set; }
    public Guid? TransactionMethodId { get; set; }
    public Guid? VoucherCategoryId { get; set; }
    public Guid? VoucherId { get; set; }
    public string? VoucherNumber { get; set; }
    public string? TransactionNumber { get; set; }
    public string? Summary { get; set; }
    /// <summary>
    /// Debit, credit and balance are all nullable, so a line can leave either side empty.
    /// </summary>
    public decimal? DebitAmount { get; set; }
    public decimal? CreditAmount { get; set; }
    public decimal? Balance { get; set; }
    public Guid? TransactionOperatorId { get; set; }
    public Guid? StatementId { get; set; }
}
