/*
 * Output shape of a fiscal year: names, code, start and end dates, active flag, and creation and
 * modification audit data.
 */
using System;
using Volo.Abp.Application.Dtos;

namespace Zaltavan.FM.FiscalYears;

public class FiscalYearDto : AuditedEntityDto<Guid>
{
    public string? Name { get; set; }
    public string? Alias { get; set; }
    public string? DisplayName { get; set; }
    public string? Code { get; set; }
    public DateTime StartDate { get; set; }
    public DateTime EndDate { get; set; }
    public bool IsActive { get; set; }
}
