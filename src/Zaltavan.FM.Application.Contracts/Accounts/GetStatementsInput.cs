/*
 * Paged, sorted query for statements whose fields mirror StatementDto, giving each date and money
 * field a nullable Min and Max pair and each other field a single nullable value.
 */
using System;
using Volo.Abp.Application.Dtos;

namespace Zaltavan.FM.Accounts;

public class GetStatementsInput : PagedAndSortedResultRequestDto
{
    public string? FilterText { get; set; }
    public string? Name { get; set; }
    public string? Alias { get; set; }
    public string? DisplayName { get; set; }
    /// <summary>
    /// CheckingDateTime is nullable on StatementDto, while BeginTime, EndTime and StatementDate are
    /// not.
    /// </summary>
    public DateTime? CheckingDateTimeMin { get; set; }
    public DateTime? CheckingDateTimeMax { get; set; }
    public DateTime? BeginTimeMin { get; set; }
    public DateTime? BeginTimeMax { get; set; }
    public DateTime? EndTimeMin { get; set; }
    public DateTime? EndTimeMax { get; set; }
    public string? SerialNumber { get; set; }
    public string? Currency { get; set; }
    public decimal? BeginningBalanceMin { get; set; }
    public decimal? BeginningBalanceMax { get; set; }
    public decimal? EndingBalanceMin { get; set; }
    public decimal? EndingBalanceMax { get; set; }
    public decimal? IncomeTotalMin { get; set; }
    public decimal? IncomeTotalMax { get; set; }
    public decimal? ExpenseTotalMin { get; set; }
    public decimal? ExpenseTotalMax { get; set; }
    public decimal? BalanceMin { get; set; }
    public decimal? BalanceMax { get; set; }
    /// <summary>
    /// StatementType and StatementResult are plain integers here, as in StatementDto, so no enum
    /// limits which values a filter may carry.
    /// </summary>
    public int? StatementType { get; set; }
    public int? StatementResult { get; set; }
    public string? ResultRemark { get; set; }
    public string? Description { get; set; }
    public DateTime? StatementDateMin { get; set; }
    public DateTime? StatementDateMax { get; set; }
}
