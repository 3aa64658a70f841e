/*
 * Builds a StatementItem from a create DTO, or updates one, with Mapperly-generated code pairing
 * properties by name.
 */
using Riok.Mapperly.Abstractions;
using Volo.Abp.Mapperly;
using Zaltavan.FM.Accounts;
namespace Zaltavan.FM;
[Mapper]
public partial class StatementItemCreateDtoToStatementItemMapper : MapperBase<StatementItemCreateDto, StatementItem>
{
    public override partial StatementItem Map(StatementItemCreateDto source);
    /// <summary>
    /// Writes into the caller's existing StatementItem instead of allocating one.
    /// </summary>
    public override partial void Map(StatementItemCreateDto source, StatementItem destination);
}
