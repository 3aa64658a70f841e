/*
 * Turns an account book entity into its read DTO, either as a new DTO or by filling one the caller
 * supplies.
 */
using Riok.Mapperly.Abstractions;
using Volo.Abp.Mapperly;
using Zaltavan.FM.Accounts;

namespace Zaltavan.FM;

[Mapper]
public partial class AccountBookToAccountBookDtoMapper : MapperBase<AccountBook, AccountBookDto>
{
    /// <summary>
    /// Translations, ConcurrencyStamp and ExtraProperties are not set from the entity, so a new DTO
    /// keeps whatever initial values its type gives them.
    /// </summary>
    [MapperIgnoreTarget(nameof(AccountBookDto.Translations))]
    [MapperIgnoreTarget(nameof(AccountBookDto.ConcurrencyStamp))]
    [MapperIgnoreTarget(nameof(AccountBookDto.ExtraProperties))]
    public override partial AccountBookDto Map(AccountBook source);

    /// <summary>
    /// On an existing DTO, these same three members keep the values they already held.
    /// </summary>
    [MapperIgnoreTarget(nameof(AccountBookDto.Translations))]
    [MapperIgnoreTarget(nameof(AccountBookDto.ConcurrencyStamp))]
    [MapperIgnoreTarget(nameof(AccountBookDto.ExtraProperties))]
    public override partial void Map(AccountBook source, AccountBookDto destination);
}
