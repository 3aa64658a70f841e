/*
 * Applies an update DTO to a StatementItem, with Mapperly generating both partial methods and
 * pairing properties by name.
 */
using Riok.Mapperly.Abstractions;
using Volo.Abp.Mapperly;
using Zaltavan.FM.Accounts;
namespace Zaltavan.FM;
[Mapper]
public partial class StatementItemUpdateDtoToStatementItemMapper : MapperBase<StatementItemUpdateDto, StatementItem>
{
    public override partial StatementItem Map(StatementItemUpdateDto source);
    /// <summary>
    /// Overwrites the matched members of the given StatementItem rather than creating one.
    /// </summary>
    public override partial void Map(StatementItemUpdateDto source, StatementItem destination);
}
