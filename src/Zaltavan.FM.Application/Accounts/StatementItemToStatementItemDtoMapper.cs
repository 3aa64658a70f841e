/*
 * Copies a StatementItem into a StatementItemDto, either new or existing, through
 * Mapperly-generated code matching properties by name.
 */
using Riok.Mapperly.Abstractions;
using Volo.Abp.Mapperly;
using Zaltavan.FM.Accounts;
namespace Zaltavan.FM;
[Mapper]
public partial class StatementItemToStatementItemDtoMapper : MapperBase<StatementItem, StatementItemDto>
{
    public override partial StatementItemDto Map(StatementItem source);
    public override partial void Map(StatementItem source, StatementItemDto destination);
}
