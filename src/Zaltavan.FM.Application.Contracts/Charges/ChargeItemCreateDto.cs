/*
 * Input for recording a charge: its type, date, accrued and actual amounts, transaction and
 * account-checking details, the users in each role, payment method and category, plus the account
 * books to link it to and the files to attach.
 */
using System;
using System.Collections.Generic;

namespace Zaltavan.FM.Charges;

public class ChargeItemCreateDto
{
    public string? Name { get; set; }
    public string? Alias { get; set; }
    public ChargeType ChargeType { get; set; }
    public DateTime ChargeDate { get; set; }
    /// <summary>
    /// Accrued and Actual are separate non-nullable decimals, so either one left out of a request
    /// stays at zero.
    /// </summary>
    public decimal Accrued { get; set; }
    public decimal Actual { get; set; }
    public string? Description { get; set; }
    public string? TransactionNumber { get; set; }
    public DateTime? TransactionTime { get; set; }
    public bool IsAccountChecked { get; set; }
    public DateTime? AccountCheckingTime { get; set; }
    public string? AccountCheckingNotes { get; set; }
    public Guid? PayerId { get; set; }
    public Guid? PayeeId { get; set; }
    public Guid? VerifierId { get; set; }
    public Guid? CashierId { get; set; }
    public Guid? ClerkId { get; set; }
    public Guid? AccountingSupervisorId { get; set; }
    public Guid? NegativeId { get; set; }
    public Guid? PaymentMethodId { get; set; }
    public Guid? ChargeCategoryId { get; set; }
    public decimal InitAmount { get; set; }
    public List<Guid> AccountBookIds { get; set; } = new();
    public List<Guid> FileIds { get; set; } = new();
}
