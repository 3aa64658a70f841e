/*
 * Lets callers depend on serial-number generation without referring to the concrete
 * ChargeItemManager.
 */
using System;
using System.Threading.Tasks;

namespace Zaltavan.FM.Charges;

public interface IChargeItemManager
{
    Task<string> GetNewSerialNumber(Guid? tenantId, Guid? chargeCategoryId);
}
