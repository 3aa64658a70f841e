// Stand-in for ABP Identity's user DTO (Volo.Abp.Identity).
using System;
using Volo.Abp.Application.Dtos;

namespace Volo.Abp.Identity;

public class IdentityUserDto : EntityDto<Guid>
{
    public string? UserName { get; set; }

    public string? Name { get; set; }

    public string? Surname { get; set; }
}
