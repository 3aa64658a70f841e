// Stand-in for ABP's distributed event bus (Volo.Abp.EventBus.Distributed): delivers in-process to the registered handlers, no broker.
using System;
using System.Threading.Tasks;
using Microsoft.Extensions.DependencyInjection;
using Volo.Abp.DependencyInjection;

namespace Volo.Abp.EventBus.Distributed;

public interface IDistributedEventHandler<in TEvent>
{
    Task HandleEventAsync(TEvent eventData);
}

public interface IDistributedEventBus
{
    Task PublishAsync<TEvent>(TEvent eventData, bool onUnitOfWorkComplete = true)
        where TEvent : class;
}

public class LocalDistributedEventBus : IDistributedEventBus, ITransientDependency
{
    private readonly IServiceProvider _serviceProvider;

    public LocalDistributedEventBus(IServiceProvider serviceProvider)
    {
        _serviceProvider = serviceProvider;
    }

    /// <summary>
    /// onUnitOfWorkComplete is ignored in this stub, and handlers run at once in the caller's flow.
    /// ABP by default defers publishing until the unit of work completes.
    /// </summary>
    public async Task PublishAsync<TEvent>(TEvent eventData, bool onUnitOfWorkComplete = true)
        where TEvent : class
    {
        foreach (var handler in _serviceProvider.GetServices<IDistributedEventHandler<TEvent>>())
        {
            await handler.HandleEventAsync(eventData);
        }
    }
}
