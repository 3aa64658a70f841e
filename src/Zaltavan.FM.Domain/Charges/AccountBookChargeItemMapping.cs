/*
 * Links one account book to one charge item by id, with an IsMain flag and a display order. It is
 * tenant-scoped and audited for creation and modification only. Unlike the
 * FullAuditedAggregateRoot types here, it has no soft-delete state.
 */
using System;
using Volo.Abp.Domain.Entities.Auditing;
using Volo.Abp.MultiTenancy;

namespace Zaltavan.FM.Charges;

public class AccountBookChargeItemMapping : AuditedAggregateRoot<Guid>, IMultiTenant
{
    public virtual Guid? TenantId { get; set; }

    public virtual Guid AccountBookId { get; set; }

    public virtual Guid ChargeItemId { get; set; }

    public virtual bool IsMain { get; set; }

    public virtual int DisplayOrder { get; set; }

    public AccountBookChargeItemMapping()
    {
    }

    public AccountBookChargeItemMapping(Guid id, Guid accountBookId, Guid chargeItemId, bool isMain, int displayOrder)
        : base(id)
    {
        AccountBookId = accountBookId;
        ChargeItemId = chargeItemId;
        IsMain = isMain;
        DisplayOrder = displayOrder;
    }
}
