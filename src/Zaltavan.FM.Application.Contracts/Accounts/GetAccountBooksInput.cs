/*
 * Paged, sorted query for account books whose fields match, one for one and in the same order, the
 * filter parameters of the account book repository's list and count methods.
 */
using System;
using Volo.Abp.Application.Dtos;

namespace Zaltavan.FM.Accounts;

public class GetAccountBooksInput : PagedAndSortedResultRequestDto
{
    public string? FilterText { get; set; }
    public string? Name { get; set; }
    public string? Alias { get; set; }
    public string? DisplayName { get; set; }
    public string? SerialNumber { get; set; }
    /// <summary>
    /// Date and display-order filters come as Min and Max pairs, each half nullable and set
    /// independently of the other.
    /// </summary>
    public DateTime? StartUsingDateMin { get; set; }
    public DateTime? StartUsingDateMax { get; set; }
    public DateTime? ValidityBeginDateMin { get; set; }
    public DateTime? ValidityBeginDateMax { get; set; }
    public DateTime? ValidityEndDateMin { get; set; }
    public DateTime? ValidityEndDateMax { get; set; }
    public Guid? OwnerId { get; set; }
    public bool? IsActive { get; set; }
    public int? DisplayOrderMin { get; set; }
    public int? DisplayOrderMax { get; set; }
}
