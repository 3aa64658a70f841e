/*
 * Paged, sorted query for charge items; each date and amount filter is a nullable Min and Max
 * pair, and each other filter is a single nullable value.
 */
using System;
using Volo.Abp.Application.Dtos;

namespace Zaltavan.FM.Charges;

public class GetChargeItemsInput : PagedAndSortedResultRequestDto
{
    public string? FilterText { get; set; }
    public string? Name { get; set; }
    public string? Alias { get; set; }
    public string? SerialNumber { get; set; }
    /// <summary>
    /// ChargeType is nullable, so a query can leave the type unset.
    /// </summary>
    public ChargeType? ChargeType { get; set; }
    public DateTime? ChargeDateMin { get; set; }
    public DateTime? ChargeDateMax { get; set; }
    public decimal? AccruedMin { get; set; }
    public decimal? AccruedMax { get; set; }
    public decimal? ActualMin { get; set; }
    public decimal? ActualMax { get; set; }
    public string? Description { get; set; }
    public string? TransactionNumber { get; set; }
    public DateTime? TransactionTimeMin { get; set; }
    public DateTime? TransactionTimeMax { get; set; }
    public bool? IsAccountChecked { get; set; }
    public DateTime? AccountCheckingTimeMin { get; set; }
    public DateTime? AccountCheckingTimeMax { get; set; }
    public string? AccountCheckingNotes { get; set; }
    /// <summary>
    /// These user role ids mirror the ones on ChargeItemCreateDto, with OperatorId added.
    /// </summary>
    public Guid? PayerId { get; set; }
    public Guid? PayeeId { get; set; }
    /// <summary>
    /// OperatorId and SerialNumber have no counterpart in ChargeItemCreateDto, while its InitAmount
    /// has no filter here.
    /// </summary>
    public Guid? OperatorId { get; set; }
    public Guid? VerifierId { get; set; }
    public Guid? CashierId { get; set; }
    public Guid? ClerkId { get; set; }
    public Guid? AccountingSupervisorId { get; set; }
    public Guid? NegativeId { get; set; }
    public Guid? PaymentMethodId { get; set; }
    public Guid? ChargeCategoryId { get; set; }
}
