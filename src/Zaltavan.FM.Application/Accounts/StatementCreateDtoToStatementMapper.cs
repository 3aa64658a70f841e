/*
 * Converts a statement creation DTO into a Statement entity through code that Mapperly generates
 * at compile time, for new or existing entities.
 */
using Riok.Mapperly.Abstractions;
using Volo.Abp.Mapperly;

namespace Zaltavan.FM;

[Mapper]
public partial class StatementCreateDtoToStatementMapper : MapperBase<Accounts.StatementCreateDto, Accounts.Statement>
{
    [MapProperty(nameof(Accounts.StatementCreateDto.SerialNumber), nameof(Accounts.Statement.SerialNumber))]
    public override partial Accounts.Statement Map(Accounts.StatementCreateDto source);

    /// <summary>
    /// Writes into a Statement the caller supplies; SerialNumber still maps here because the names
    /// match.
    /// </summary>
    public override partial void Map(Accounts.StatementCreateDto source, Accounts.Statement destination);
}
