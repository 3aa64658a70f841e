/*
 * Applies an update DTO to an account book entity, either producing a new entity or overwriting
 * members of an existing one.
 */
using Riok.Mapperly.Abstractions;
using Volo.Abp.Mapperly;
using Zaltavan.FM.Accounts;

namespace Zaltavan.FM;

[Mapper]
public partial class AccountBookUpdateDtoToAccountBookMapper : MapperBase<AccountBookUpdateDto, AccountBook>
{
    /// <summary>
    /// ConcurrencyStamp is skipped, so this mapping never writes the client's stamp over the
    /// entity's. Translations is not copied either.
    /// </summary>
    [MapperIgnoreSource(nameof(AccountBookUpdateDto.Translations))]
    [MapperIgnoreSource(nameof(AccountBookUpdateDto.ConcurrencyStamp))]
    public override partial AccountBook Map(AccountBookUpdateDto source);

    /// <summary>
    /// Keep in step with the ignores above so that in-place updates copy the same members as
    /// new-object mapping.
    /// </summary>
    [MapperIgnoreSource(nameof(AccountBookUpdateDto.Translations))]
    [MapperIgnoreSource(nameof(AccountBookUpdateDto.ConcurrencyStamp))]
    public override partial void Map(AccountBookUpdateDto source, AccountBook destination);
}
