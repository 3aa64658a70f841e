/*
 * Turns an AccountBook into a Guid-keyed LookupDto, copying Name into DisplayName, and Mapperly
 * supplies the bodies of both Map methods.
 */
using System;
using Riok.Mapperly.Abstractions;
using Volo.Abp.Mapperly;
using Zaltavan.FM.Shared;
using Zaltavan.FM.Accounts;

namespace Zaltavan.FM;

[Mapper]
public partial class AccountBookToLookupDtoMapper : MapperBase<AccountBook, LookupDto<Guid>>
{
    [MapProperty(nameof(AccountBook.Name), nameof(LookupDto<Guid>.DisplayName))]
    public override partial LookupDto<Guid> Map(AccountBook source);

    /// <summary>
    /// Fills a destination the caller supplies, and repeats the rename because each mapping
    /// attribute applies only to its own method.
    /// </summary>
    [MapProperty(nameof(AccountBook.Name), nameof(LookupDto<Guid>.DisplayName))]
    public override partial void Map(AccountBook source, LookupDto<Guid> destination);
}
