/*
 * Output shape of a statement: its time span, opening and closing balances, income and expense
 * totals, and the result of checking it.
 */
using System;
using Volo.Abp.Application.Dtos;

namespace Zaltavan.FM.Accounts;

public class StatementDto : FullAuditedEntityDto<Guid>
{
    public string? Name { get; set; }
    public string? Alias { get; set; }
    public string? DisplayName { get; set; }
    public DateTime? CheckingDateTime { get; set; }
    /// <summary>
    /// BeginTime, EndTime and StatementDate are non-nullable, so they always hold a value,
    /// DateTime.MinValue when never set.
    /// </summary>
    public DateTime BeginTime { get; set; }
    public DateTime EndTime { get; set; }
    public string? SerialNumber { get; set; }
    public string? Currency { get; set; }
    public decimal BeginningBalance { get; set; }
    public decimal EndingBalance { get; set; }
    public decimal IncomeTotal { get; set; }
    public decimal ExpenseTotal { get; set; }
    public decimal Balance { get; set; }
    public int StatementType { get; set; }
    /// <summary>
    /// StatementResult is nullable and, like StatementType, a raw integer rather than an enum.
    /// </summary>
    public int? StatementResult { get; set; }
    public string? ResultRemark { get; set; }
    public string? Description { get; set; }
    public DateTime StatementDate { get; set; }
}
