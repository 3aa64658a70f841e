// Stand-in for ABP Identity's user entity (Volo.Abp.Identity): users are kept here, not managed.
using System;
using Volo.Abp.Domain.Entities;

namespace Volo.Abp.Identity;

public class IdentityUser : Entity<Guid>
{
    public virtual string UserName { get; protected set; } = null!;

    public virtual string? Name { get; set; }

    public virtual string? Surname { get; set; }

    protected IdentityUser()
    {
    }

    public IdentityUser(Guid id, string userName)
        : base(id)
    {
        UserName = userName;
    }
}
