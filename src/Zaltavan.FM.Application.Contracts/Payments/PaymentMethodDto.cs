/*
 * Output shape of a payment method: its fee and whether that fee is a percentage, display order,
 * active flag, translations, concurrency stamp, and full audit and extra-property data.
 */
using System;
using System.Collections.Generic;
using Volo.Abp.Application.Dtos;

namespace Zaltavan.FM.Payments;

public class PaymentMethodDto : ExtensibleFullAuditedEntityDto<Guid>
{
    public string? Name { get; set; }
    public string? Alias { get; set; }
    public string? DisplayName { get; set; }
    public string? Description { get; set; }
    public decimal AdditionalFee { get; set; }
    public bool AdditionalFeeByPercentage { get; set; }
    public int DisplayOrder { get; set; }
    public bool IsActive { get; set; }
    public string? ConcurrencyStamp { get; set; }
    public Dictionary<string, string> Translations { get; set; } = new();
}
