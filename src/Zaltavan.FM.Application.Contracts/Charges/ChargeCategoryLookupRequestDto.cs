/*
 * Lookup request for charge categories that adds a charge type as a plain integer.
 */
using Zaltavan.FM.Shared;

namespace Zaltavan.FM.Charges;

public class ChargeCategoryLookupRequestDto : LookupRequestDto
{
    public int ChargeTypeId { get; set; }
}
