/*
 * Input for editing a charge category: names, code, description, income or expenditure type,
 * display order, active flag, translations and concurrency stamp.
 */
using System.Collections.Generic;

namespace Zaltavan.FM.Charges;

public class ChargeCategoryUpdateDto
{
    public string? Name { get; set; }
    public string? Alias { get; set; }
    public string? DisplayName { get; set; }
    public string? Code { get; set; }
    public string? Description { get; set; }
    public ChargeType ChargeType { get; set; }
    public int DisplayOrder { get; set; }
    public bool IsActive { get; set; }
    public Dictionary<string, string> Translations { get; set; } = new();
    public string? ConcurrencyStamp { get; set; }
}
