// Stand-in for ABP's application loader: walks the DependsOn graph, registers each assembly by convention, then runs ConfigureServices.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection.Extensions;
using Volo.Abp.Application.Services;
using Volo.Abp.Caching;
using Volo.Abp.DependencyInjection;
using Volo.Abp.Domain.Services;
using Volo.Abp.Mapperly;
using Volo.Abp.Modularity;
using Volo.Abp.ObjectMapping;

namespace Microsoft.Extensions.DependencyInjection;

public static class AbpServiceCollectionExtensions
{
    public static IServiceCollection AddApplication<TStartupModule>(this IServiceCollection services, IConfiguration configuration)
        where TStartupModule : AbpModule
    {
        var modules = new List<Type>();
        VisitModule(typeof(TStartupModule), modules);

        services.TryAddSingleton(configuration);
        services.AddDistributedMemoryCache();
        services.AddTransient(typeof(IDistributedCache<>), typeof(DistributedCache<>));
        services.AddTransient(typeof(IDistributedCache<,>), typeof(DistributedCache<,>));

        foreach (var assembly in modules.Select(module => module.Assembly).Distinct())
        {
            RegisterAssembly(services, assembly);
        }

        var context = new ServiceConfigurationContext(services, configuration);
        foreach (var module in modules)
        {
            ((AbpModule)Activator.CreateInstance(module)!).ConfigureServices(context);
        }

        return services;
    }

    public static IServiceCollection AddMapperlyObjectMapper(this IServiceCollection services)
    {
        return services.AddTransient<IObjectMapper, MapperlyObjectMapper>();
    }

    private static void VisitModule(Type moduleType, List<Type> modules)
    {
        if (modules.Contains(moduleType))
        {
            return;
        }

        foreach (var dependency in moduleType.GetCustomAttributes<DependsOnAttribute>().SelectMany(x => x.DependedTypes))
        {
            VisitModule(dependency, modules);
        }

        modules.Add(moduleType);
    }

    private static void RegisterAssembly(IServiceCollection services, Assembly assembly)
    {
        foreach (var type in assembly.GetTypes().Where(t => t.IsClass && !t.IsAbstract && !t.IsGenericTypeDefinition))
        {
            if (typeof(ITransientDependency).IsAssignableFrom(type))
            {
                object Factory(IServiceProvider serviceProvider) => CreateService(serviceProvider, type);
                services.AddTransient(type, Factory);
                // This stub registers every interface of the class except ITransientDependency.
                // ABP by default exposes only the class itself and the interfaces that match its
                // naming convention, such as IFooService for FooService.
                foreach (var serviceType in type.GetInterfaces().Where(i => i != typeof(ITransientDependency)))
                {
                    services.AddTransient(serviceType, Factory);
                }
            }
            else if (type.BaseType is { IsGenericType: true } baseType && baseType.GetGenericTypeDefinition() == typeof(MapperBase<,>))
            {
                services.AddTransient(baseType, type);
            }
        }
    }

    private static object CreateService(IServiceProvider serviceProvider, Type type)
    {
        var service = ActivatorUtilities.CreateInstance(serviceProvider, type);
        switch (service)
        {
            case ApplicationService applicationService:
                applicationService.LazyServiceProvider = serviceProvider;
                break;
            case DomainService domainService:
                domainService.LazyServiceProvider = serviceProvider;
                break;
        }

        return service;
    }
}
