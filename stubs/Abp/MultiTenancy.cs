// Stand-in for ABP's Volo.Abp.MultiTenancy: no tenant is ever resolved (Saas is not rebuilt), so the current tenant is always the host.
using System;
using Volo.Abp.DependencyInjection;

namespace Volo.Abp.MultiTenancy;

public interface IMultiTenant
{
    Guid? TenantId { get; }
}

public interface ICurrentTenant
{
    Guid? Id { get; }
}

public class CurrentTenant : ICurrentTenant, ITransientDependency
{
    public Guid? Id => null;
}
