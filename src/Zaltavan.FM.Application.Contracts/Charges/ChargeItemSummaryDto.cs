/*
 * Totals over a set of charge items (accrued and actual subtotals, revenue, expense and balance
 * due) with per-payment-method counts and per-category amounts split by income and expenditure.
 */
using System.Collections.Generic;
using Zaltavan.FM.Payments;

namespace Zaltavan.FM.Charges;

public class ChargeItemSummaryDto
{
    public decimal AccruedSubTotal { get; set; }
    public decimal ActualSubTotal { get; set; }
    public decimal Revenue { get; set; }
    public decimal Expense { get; set; }
    public decimal BalanceDue { get; set; }
    /// <summary>
    /// The five breakdown lists start empty rather than null.
    /// </summary>
    public List<PaymentMethodCountDto> AllPaymentMethodCounts { get; set; } = new();
    public List<PaymentMethodCountDto> IncomePaymentMethodCounts { get; set; } = new();
    public List<PaymentMethodCountDto> ExpenditurePaymentMethodCounts { get; set; } = new();
    public List<ChargeCategoryAmountDto> IncomeChargeCategoryAmounts { get; set; } = new();
    public List<ChargeCategoryAmountDto> ExpenditureChargeCategoryAmounts { get; set; } = new();
}
