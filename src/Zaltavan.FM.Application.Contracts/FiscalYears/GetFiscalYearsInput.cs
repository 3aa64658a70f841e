/*
 * Paged, sorted query for fiscal years, with one nullable filter per FiscalYearDto field and start
 * and end dates each as a Min and Max pair.
 */
using System;
using Volo.Abp.Application.Dtos;

namespace Zaltavan.FM.FiscalYears;

public class GetFiscalYearsInput : PagedAndSortedResultRequestDto
{
    public string? FilterText { get; set; }
    public string? Name { get; set; }
    public string? Alias { get; set; }
    public string? DisplayName { get; set; }
    public string? Code { get; set; }
    public DateTime? StartDateMin { get; set; }
    public DateTime? StartDateMax { get; set; }
    public DateTime? EndDateMin { get; set; }
    public DateTime? EndDateMax { get; set; }
    public bool? IsActive { get; set; }
}
