// Stand-in for ABP's Volo.Abp.Domain.Services.DomainService.
using System;
using Microsoft.Extensions.DependencyInjection;
using Volo.Abp.DependencyInjection;
using Volo.Abp.Guids;
using Volo.Abp.Linq;

namespace Volo.Abp.Domain.Services;

public abstract class DomainService : ITransientDependency
{
    public IServiceProvider LazyServiceProvider { get; set; } = null!;

    protected IGuidGenerator GuidGenerator => LazyServiceProvider.GetRequiredService<IGuidGenerator>();

    protected IAsyncQueryableExecuter AsyncExecuter => LazyServiceProvider.GetRequiredService<IAsyncQueryableExecuter>();
}
