/*
 * Paged, sorted query for charge categories, with one nullable filter per ChargeCategoryUpdateDto
 * field except translations and the concurrency stamp, and display order as a Min and Max pair.
 */
using Volo.Abp.Application.Dtos;

namespace Zaltavan.FM.Charges;

public class GetChargeCategoriesInput : PagedAndSortedResultRequestDto
{
    public string? FilterText { get; set; }
    public string? Name { get; set; }
    public string? Alias { get; set; }
    public string? DisplayName { get; set; }
    public string? Code { get; set; }
    public string? Description { get; set; }
    public ChargeType? ChargeType { get; set; }
    public int? DisplayOrderMin { get; set; }
    public int? DisplayOrderMax { get; set; }
    public bool? IsActive { get; set; }
}
