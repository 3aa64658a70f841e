/*
 * Carries an account book's fields out of the application layer, adding audit and extra-property
 * data from the base DTO, the owner's display name and a map of translations.
 */
using System;
using System.Collections.Generic;
using Volo.Abp.Application.Dtos;

namespace Zaltavan.FM.Accounts;

public class AccountBookDto : ExtensibleFullAuditedEntityDto<Guid>
{
    public string? Name { get; set; }
    public string? Alias { get; set; }
    public string? DisplayName { get; set; }
    public string? SerialNumber { get; set; }
    public DateTime? StartUsingDate { get; set; }
    public DateTime? ValidityBeginDate { get; set; }
    public DateTime? ValidityEndDate { get; set; }
    public Guid? OwnerId { get; set; }
    public bool IsActive { get; set; }
    public int DisplayOrder { get; set; }
    public string? OwnerName { get; set; }
    public string? ConcurrencyStamp { get; set; }
    /// <summary>
    /// Starts as an empty map rather than null, so callers can add entries without a null check.
    /// </summary>
    public Dictionary<string, string> Translations { get; set; } = new();
}
