/*
 * Mapperly generates the bodies of both partial Map overloads at build time: one builds a new
 * AccountBookRelationDto, the other copies values onto an existing one.
 */
using System.Linq.Expressions;
using Riok.Mapperly.Abstractions;
using Zaltavan.FM.Accounts;
using Volo.Abp.Mapperly;

namespace Zaltavan.FM;

[Mapper]
public partial class AccountBookRelationToAccountBookRelationDtoMapper : MapperBase<AccountBookRelation, AccountBookRelationDto>
{
    public override partial AccountBookRelationDto Map(AccountBookRelation source);

    public override partial void Map(AccountBookRelation source, AccountBookRelationDto destination);
}
