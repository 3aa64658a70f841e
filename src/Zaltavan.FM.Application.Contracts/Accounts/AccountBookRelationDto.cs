/*
 * Output shape of an account book relation: both book ids, its type, full audit data and the
 * concurrency stamp.
 */
using System;
using Volo.Abp.Application.Dtos;

namespace Zaltavan.FM.Accounts;

public class AccountBookRelationDto : FullAuditedEntityDto<Guid>
{
    public Guid MasterId { get; set; }
    public Guid SlaveId { get; set; }
    public AccountBookRelationType RelationType { get; set; }
    public string? ConcurrencyStamp { get; set; }
}
