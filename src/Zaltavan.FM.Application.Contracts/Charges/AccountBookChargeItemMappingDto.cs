/*
 * Output shape of a book-to-charge-item link, with creation and modification audit data but no
 * deletion fields.
 */
using System;
using Volo.Abp.Application.Dtos;

namespace Zaltavan.FM.Charges;

public class AccountBookChargeItemMappingDto : AuditedEntityDto<Guid>
{
    public Guid AccountBookId { get; set; }
    public Guid ChargeItemId { get; set; }
    public bool IsMain { get; set; }
    public int DisplayOrder { get; set; }
}
