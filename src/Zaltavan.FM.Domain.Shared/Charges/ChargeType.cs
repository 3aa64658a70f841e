/*
 * Marks a charge as income or expenditure, numbered from 1 so the default 0 is unnamed.
 */
namespace Zaltavan.FM.Charges;

public enum ChargeType
{
    Income = 1,
    Expenditure = 2
}
