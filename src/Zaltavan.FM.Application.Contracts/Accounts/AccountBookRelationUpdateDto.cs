/*
 * Input for changing a relation's two book ids and its type, sent together with the concurrency
 * stamp.
 */
using System;

namespace Zaltavan.FM.Accounts;

public class AccountBookRelationUpdateDto
{
    public Guid MasterId { get; set; }
    public Guid SlaveId { get; set; }
    public AccountBookRelationType RelationType { get; set; }
    public string? ConcurrencyStamp { get; set; }
}
