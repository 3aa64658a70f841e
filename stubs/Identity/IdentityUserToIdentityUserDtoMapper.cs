// Stand-in for ABP Identity's Mapperly mapper from users to their DTO.
using Riok.Mapperly.Abstractions;
using Volo.Abp.Mapperly;

namespace Volo.Abp.Identity;

[Mapper]
public partial class IdentityUserToIdentityUserDtoMapper : MapperBase<IdentityUser, IdentityUserDto>
{
    public override partial IdentityUserDto Map(IdentityUser source);

    public override partial void Map(IdentityUser source, IdentityUserDto destination);
}
