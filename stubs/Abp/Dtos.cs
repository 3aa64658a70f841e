// Stand-in for ABP's DTO bases in Volo.Abp.Application.Dtos.
using System;
using System.Collections.Generic;
using Volo.Abp.Data;

namespace Volo.Abp.Application.Dtos;

public class EntityDto<TKey>
{
    public TKey Id { get; set; } = default!;
}

public class AuditedEntityDto<TKey> : EntityDto<TKey>
{
    public DateTime CreationTime { get; set; }

    public Guid? CreatorId { get; set; }

    public DateTime? LastModificationTime { get; set; }

    public Guid? LastModifierId { get; set; }
}

public class FullAuditedEntityDto<TKey> : AuditedEntityDto<TKey>
{
    public bool IsDeleted { get; set; }

    public Guid? DeleterId { get; set; }

    public DateTime? DeletionTime { get; set; }
}

public class ExtensibleFullAuditedEntityDto<TKey> : FullAuditedEntityDto<TKey>
{
    public ExtraPropertyDictionary ExtraProperties { get; set; } = new();
}

public class PagedResultRequestDto
{
    public int SkipCount { get; set; }

    /// <summary>
    /// This stub puts no range check on MaxResultCount. ABP's PagedResultRequestDto rejects values
    /// below 1 and above its maximum, which is 1000 by default.
    /// </summary>
    public int MaxResultCount { get; set; } = 10;
}

public class PagedAndSortedResultRequestDto : PagedResultRequestDto
{
    public string? Sorting { get; set; }
}

public class PagedResultDto<T>
{
    public long TotalCount { get; set; }

    public IReadOnlyList<T> Items { get; set; } = Array.Empty<T>();
}
