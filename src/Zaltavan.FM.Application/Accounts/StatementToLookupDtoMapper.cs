/*
 * Turns a Statement into a LookupDto keyed by a nullable Guid; Mapperly generates both partial
 * methods at build time.
 */
using Riok.Mapperly.Abstractions;
using Volo.Abp.Mapperly;
using Zaltavan.FM.Shared;
using System;
using Zaltavan.FM.Accounts;
namespace Zaltavan.FM;
[Mapper]
public partial class StatementToLookupDtoMapper : MapperBase<Statement, LookupDto<Guid?>>
{
    /// <summary>
    /// Name feeds DisplayName; other members pair up by matching names.
    /// </summary>
    [MapProperty(nameof(Statement.Name), nameof(LookupDto<Guid?>.DisplayName))]
    public override partial LookupDto<Guid?> Map(Statement source);
    /// <summary>
    /// Same rule, written into an existing destination.
    /// </summary>
    [MapProperty(nameof(Statement.Name), nameof(LookupDto<Guid?>.DisplayName))]
    public override partial void Map(Statement source, LookupDto<Guid?> destination);
}
