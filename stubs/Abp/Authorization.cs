// Stand-in for ABP's Volo.Abp.Authorization.AbpAuthorizationException.
using System;

namespace Volo.Abp.Authorization;

public class AbpAuthorizationException : Exception
{
    public AbpAuthorizationException(string message)
        : base(message)
    {
    }
}
