/*
 * One breakdown row: a charge category with its charge type, an amount and the number of charge
 * items behind it.
 */
namespace Zaltavan.FM.Charges;

public class ChargeCategoryAmountDto
{
    public ChargeCategoryDto ChargeCategory { get; set; } = null!;
    public ChargeType ChargeType { get; set; }
    public decimal Amount { get; set; }
    public int ChargeItemCount { get; set; }
}
