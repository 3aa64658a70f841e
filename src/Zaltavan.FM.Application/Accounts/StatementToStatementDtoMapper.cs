/*
 * Copies a Statement into a StatementDto, new or existing, via Mapperly-generated code matching
 * properties by name.
 */
using Riok.Mapperly.Abstractions;
using Volo.Abp.Mapperly;
using Zaltavan.FM.Accounts;
namespace Zaltavan.FM;
[Mapper]
public partial class StatementToStatementDtoMapper : MapperBase<Statement, StatementDto>
{
    public override partial StatementDto Map(Statement source);
    public override partial void Map(Statement source, StatementDto destination);
}
