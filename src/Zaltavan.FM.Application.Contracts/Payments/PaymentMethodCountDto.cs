/*
 * One breakdown row: a payment method, an optional charge type, and its count and amount.
 */
using Zaltavan.FM.Charges;

namespace Zaltavan.FM.Payments;

public class PaymentMethodCountDto
{
    public PaymentMethodDto PaymentMethod { get; set; } = null!;
    public ChargeType? ChargeType { get; set; }
    public int Count { get; set; }
    public decimal Amount { get; set; }
}
