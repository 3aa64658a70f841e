/*
 * Converts a StatementItem bundled with its navigation properties into the matching DTO shape,
 * with Mapperly generating both partial methods and pairing members by name.
 */
using Riok.Mapperly.Abstractions;
using Volo.Abp.Mapperly;
using Zaltavan.FM.Accounts;
namespace Zaltavan.FM;
[Mapper]
public partial class StatementItemWithNavigationPropertiesToStatementItemWithNavigationPropertiesDtoMapper : MapperBase<StatementItemWithNavigationProperties, StatementItemWithNavigationPropertiesDto>
{
    public override partial StatementItemWithNavigationPropertiesDto Map(StatementItemWithNavigationProperties source);
    /// <summary>
    /// Fills a caller-supplied DTO in place instead of returning a new one.
    /// </summary>
    public override partial void Map(StatementItemWithNavigationProperties source, StatementItemWithNavigationPropertiesDto destination);
}
