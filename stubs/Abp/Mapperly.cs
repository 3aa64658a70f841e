// Stand-in for ABP's Mapperly integration (Volo.Abp.Mapperly): the mapper base and the object mapper that finds the registered mapper.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Microsoft.Extensions.DependencyInjection;
using Volo.Abp.ObjectMapping;

namespace Volo.Abp.Mapperly;

/// <summary>
/// Offers only Map and AfterMap hooks, unlike ABP's MapperBase, which also has a BeforeMap hook.
/// </summary>
public abstract class MapperBase<TSource, TDestination>
{
    public abstract TDestination Map(TSource source);

    public abstract void Map(TSource source, TDestination destination);

    public virtual void AfterMap(TSource source, TDestination destination)
    {
    }
}

[AttributeUsage(AttributeTargets.Class)]
public class MapExtraPropertiesAttribute : Attribute
{
}

public class MapperlyObjectMapper : IObjectMapper
{
    private readonly IServiceProvider _serviceProvider;

    public MapperlyObjectMapper(IServiceProvider serviceProvider)
    {
        _serviceProvider = serviceProvider;
    }

    public TDestination Map<TSource, TDestination>(TSource source)
    {
        if (source == null)
        {
            return default!;
        }

        if (IsList(typeof(TSource)) && IsList(typeof(TDestination)))
        {
            return (TDestination)GetType()
                .GetMethod(nameof(MapList), BindingFlags.NonPublic | BindingFlags.Instance)!
                .MakeGenericMethod(typeof(TSource).GenericTypeArguments[0], typeof(TDestination).GenericTypeArguments[0])
                .Invoke(this, BindingFlags.DoNotWrapExceptions, null, new object[] { source }, null)!;
        }

        var mapper = _serviceProvider.GetRequiredService<MapperBase<TSource, TDestination>>();
        var destination = mapper.Map(source);
        mapper.AfterMap(source, destination);
        return destination;
    }

    public TDestination Map<TSource, TDestination>(TSource source, TDestination destination)
    {
        var mapper = _serviceProvider.GetRequiredService<MapperBase<TSource, TDestination>>();
        mapper.Map(source, destination);
        mapper.AfterMap(source, destination);
        return destination;
    }

    private List<TDestinationItem> MapList<TSourceItem, TDestinationItem>(List<TSourceItem> source)
    {
        return source.Select(Map<TSourceItem, TDestinationItem>).ToList();
    }

    private static bool IsList(Type type) => type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>);
}
