/*
 * Paged, sorted query for account book relations whose fields line up with the relation
 * repository's filter parameters.
 */
using System;
using Volo.Abp.Application.Dtos;

namespace Zaltavan.FM.Accounts;

public class GetAccountBookRelationsInput : PagedAndSortedResultRequestDto
{
    public string? FilterText { get; set; }
    public Guid? MasterId { get; set; }
    public Guid? SlaveId { get; set; }
    public AccountBookRelationType? RelationType { get; set; }
}
