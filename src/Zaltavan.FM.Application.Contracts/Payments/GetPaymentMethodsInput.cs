/*
 * Paged, sorted query for payment methods, with one nullable filter per PaymentMethodUpdateDto
 * field except translations and concurrency stamp, and fee and display order as Min and Max pairs.
 */
using Volo.Abp.Application.Dtos;

namespace Zaltavan.FM.Payments;

public class GetPaymentMethodsInput : PagedAndSortedResultRequestDto
{
    public string? FilterText { get; set; }
    public string? Name { get; set; }
    public string? Alias { get; set; }
    public string? DisplayName { get; set; }
    public string? Description { get; set; }
    public decimal? AdditionalFeeMin { get; set; }
    public decimal? AdditionalFeeMax { get; set; }
    public bool? AdditionalFeeByPercentage { get; set; }
    public int? DisplayOrderMin { get; set; }
    public int? DisplayOrderMax { get; set; }
    public bool? IsActive { get; set; }
}
