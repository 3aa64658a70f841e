// Stand-in for ABP's Volo.Abp.Users.ICurrentUser: the user id of the ambient principal (Thread.CurrentPrincipal) that the host or a test sets.
using System;
using System.Security.Claims;
using System.Threading;
using Volo.Abp.DependencyInjection;

namespace Volo.Abp.Users;

public interface ICurrentUser
{
    Guid? Id { get; }
}

public class CurrentUser : ICurrentUser, ITransientDependency
{
    public Guid? Id => Guid.TryParse((Thread.CurrentPrincipal as ClaimsPrincipal)?.FindFirst(ClaimTypes.NameIdentifier)?.Value, out var id) ? id : null;
}
