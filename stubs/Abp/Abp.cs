// Stand-in for ABP's core types in Volo.Abp: RemoteServiceAttribute and UserFriendlyException.
using System;

namespace Volo.Abp;

[AttributeUsage(AttributeTargets.Class | AttributeTargets.Interface | AttributeTargets.Method)]
public class RemoteServiceAttribute : Attribute
{
    public bool IsEnabled { get; set; }

    public RemoteServiceAttribute(bool isEnabled = true)
    {
        IsEnabled = isEnabled;
    }
}

/// <summary>
/// Derives from Exception here, not ABP's BusinessException.
/// </summary>
public class UserFriendlyException : Exception
{
    public UserFriendlyException(string message)
        : base(message)
    {
    }
}
