/*
 * Converts an IdentityUser into a LookupDto keyed by Guid?. The generated mapping copies matching
 * members, and AfterMap composes the display text.
 */
using System;
using Riok.Mapperly.Abstractions;
using Volo.Abp.Mapperly;
using Zaltavan.FM.Charges;
using Zaltavan.FM.Shared;
using Volo.Abp.Identity;
using Zaltavan.FM.Accounts;

namespace Zaltavan.FM;

[Mapper]
public partial class IdentityUserToLookupDtoMapper : MapperBase<IdentityUser, LookupDto<Guid?>>
{
    [MapperIgnoreTarget(nameof(LookupDto<Guid?>.DisplayName))]
    public override partial LookupDto<Guid?> Map(IdentityUser source);

    [MapperIgnoreTarget(nameof(LookupDto<Guid?>.DisplayName))]
    public override partial void Map(IdentityUser source, LookupDto<Guid?> destination);

    public override void AfterMap(IdentityUser source, LookupDto<Guid?> destination)
    {
        // Joins Surname and Name with no space, then adds UserName in parentheses. For example,
        // Surname "Ng", Name "Lin" and UserName "lng" give "NgLin (lng)".
        destination.DisplayName = $"{source.Surname}{source.Name} ({source.UserName})";
    }
}
