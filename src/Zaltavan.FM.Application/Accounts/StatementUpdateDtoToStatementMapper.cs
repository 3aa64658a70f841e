/*
 * Converts a statement update DTO into a Statement entity through code that Mapperly generates at
 * compile time, for new or existing entities.
 */
using Riok.Mapperly.Abstractions;
using Volo.Abp.Mapperly;

namespace Zaltavan.FM;

[Mapper]
public partial class StatementUpdateDtoToStatementMapper : MapperBase<Accounts.StatementUpdateDto, Accounts.Statement>
{
    [MapProperty(nameof(Accounts.StatementUpdateDto.SerialNumber), nameof(Accounts.Statement.SerialNumber))]
    public override partial Accounts.Statement Map(Accounts.StatementUpdateDto source);

    /// <summary>
    /// Writes into a Statement the caller supplies instead of creating one; SerialNumber still maps
    /// here because the names match.
    /// </summary>
    public override partial void Map(Accounts.StatementUpdateDto source, Accounts.Statement destination);
}
