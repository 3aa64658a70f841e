/*
 * Input for editing a payment method; AdditionalFeeByPercentage flags whether AdditionalFee is a
 * percentage, and the concurrency stamp travels with the edit.
 */
using System.Collections.Generic;

namespace Zaltavan.FM.Payments;

public class PaymentMethodUpdateDto
{
    public string? Name { get; set; }
    public string? Alias { get; set; }
    public string? DisplayName { get; set; }
    public string? Description { get; set; }
    public decimal AdditionalFee { get; set; }
    public bool AdditionalFeeByPercentage { get; set; }
    public int DisplayOrder { get; set; }
    public bool IsActive { get; set; }
    public Dictionary<string, string> Translations { get; set; } = new();
    public string? ConcurrencyStamp { get; set; }
}
