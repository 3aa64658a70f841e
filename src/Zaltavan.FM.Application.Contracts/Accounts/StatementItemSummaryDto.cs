/*
 * Totals for a set of statement items, plus per-payment-method counts and per-charge-category
 * amounts split into income and expenditure.
 */
using System.Collections.Generic;
using Zaltavan.FM.Charges;
using Zaltavan.FM.Payments;

namespace Zaltavan.FM.Accounts;

public class StatementItemSummaryDto
{
    public decimal? DebitAmount { get; set; }
    public decimal? CreditAmount { get; set; }
    public decimal? BalanceDue { get; set; }
    /// <summary>
    /// All five breakdown lists start empty rather than null, so readers can enumerate them without
    /// a null check.
    /// </summary>
    public List<PaymentMethodCountDto> AllPaymentMethodCounts { get; set; } = new();
    public List<PaymentMethodCountDto> IncomePaymentMethodCounts { get; set; } = new();
    public List<PaymentMethodCountDto> ExpenditurePaymentMethodCounts { get; set; } = new();
    public List<ChargeCategoryAmountDto> IncomeChargeCategoryAmounts { get; set; } = new();
    public List<ChargeCategoryAmountDto> ExpenditureChargeCategoryAmounts { get; set; } = new();
}
