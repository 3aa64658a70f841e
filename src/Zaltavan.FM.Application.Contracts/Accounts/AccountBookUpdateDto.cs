/*
 * Input for editing an account book, carrying its fields, parent and child book ids, translations
 * and concurrency stamp.
 */
using System;
using System.Collections.Generic;

namespace Zaltavan.FM.Accounts;

public class AccountBookUpdateDto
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
    /// <summary>
    /// Both id lists and the translation map start empty rather than null, so an edit that omits
    /// them still holds empty collections.
    /// </summary>
    public List<Guid> ParentsIds { get; set; } = new();
    public List<Guid> ChildrenIds { get; set; } = new();
    public Dictionary<string, string> Translations { get; set; } = new();
    public string? ConcurrencyStamp { get; set; }
}
