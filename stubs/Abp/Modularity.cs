// Stand-in for ABP's module system (Volo.Abp.Modularity): modules, DependsOn and the context of ConfigureServices.
using System;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;

namespace Volo.Abp.Modularity;

/// <summary>
/// Only ConfigureServices exists here, unlike ABP's AbpModule, which also has PreConfigureServices,
/// PostConfigureServices and application initialization hooks.
/// </summary>
public abstract class AbpModule
{
    public virtual void ConfigureServices(ServiceConfigurationContext context)
    {
    }
}

[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
public class DependsOnAttribute : Attribute
{
    public Type[] DependedTypes { get; }

    public DependsOnAttribute(params Type[] dependedTypes)
    {
        DependedTypes = dependedTypes;
    }
}

public class ServiceConfigurationContext
{
    public IServiceCollection Services { get; }

    public IConfiguration Configuration { get; }

    public ServiceConfigurationContext(IServiceCollection services, IConfiguration configuration)
    {
        Services = services;
        Configuration = configuration;
    }
}
