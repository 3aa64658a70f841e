/*
 * Input for creating a relation of a given type between two account books.
 */
using System;

namespace Zaltavan.FM.Accounts;

public class AccountBookRelationCreateDto
{
    public Guid MasterId { get; set; }
    public Guid SlaveId { get; set; }
    public AccountBookRelationType RelationType { get; set; }
}
