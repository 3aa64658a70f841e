/*
 * Extends the shared lookup request with a string of account book ids to exclude.
 */
using Zaltavan.FM.Shared;

namespace Zaltavan.FM.Accounts;

public class AccountBookLookupRequestDto : LookupRequestDto
{
    public string? ExcludeIds { get; set; }
}
