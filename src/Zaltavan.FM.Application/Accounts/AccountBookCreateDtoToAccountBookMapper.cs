/*
 * Builds an account book entity from a create DTO, either as a new object or by copying onto one
 * passed in. Mapperly supplies both partial method bodies.
 */
using Riok.Mapperly.Abstractions;
using Volo.Abp.Mapperly;
using Zaltavan.FM.Accounts;

namespace Zaltavan.FM;

[Mapper]
public partial class AccountBookCreateDtoToAccountBookMapper : MapperBase<AccountBookCreateDto, AccountBook>
{
    /// <summary>
    /// Translations on the DTO is not copied, so the entity gets none of it from this mapping.
    /// </summary>
    [MapperIgnoreSource(nameof(AccountBookCreateDto.Translations))]
    public override partial AccountBook Map(AccountBookCreateDto source);

    /// <summary>
    /// Keep the same ignore as above so that both overloads copy the same members.
    /// </summary>
    [MapperIgnoreSource(nameof(AccountBookCreateDto.Translations))]
    public override partial void Map(AccountBookCreateDto source, AccountBook destination);
}
