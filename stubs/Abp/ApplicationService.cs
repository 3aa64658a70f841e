// Stand-in for ABP's Volo.Abp.Application.Services: the application service base and its ambient services.
using System;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Localization;
using Microsoft.Extensions.Options;
using Volo.Abp.DependencyInjection;
using Volo.Abp.Guids;
using Volo.Abp.Linq;
using Volo.Abp.Localization;
using Volo.Abp.MultiTenancy;
using Volo.Abp.ObjectMapping;
using Volo.Abp.Timing;
using Volo.Abp.Uow;
using Volo.Abp.Users;

namespace Volo.Abp.Application.Services;

public interface IApplicationService
{
}

public abstract class ApplicationService : IApplicationService, ITransientDependency
{
    private IStringLocalizer? _localizer;

    public IServiceProvider LazyServiceProvider { get; set; } = null!;

    protected Type? LocalizationResource { get; set; }

    /// <summary>
    /// Every access resolves the service again, so a transient service comes back as a new instance
    /// each time. ABP's lazy service provider caches the first instance it resolves.
    /// </summary>
    protected IObjectMapper ObjectMapper => LazyServiceProvider.GetRequiredService<IObjectMapper>();

    protected ICurrentTenant CurrentTenant => LazyServiceProvider.GetRequiredService<ICurrentTenant>();

    protected ICurrentUser CurrentUser => LazyServiceProvider.GetRequiredService<ICurrentUser>();

    protected IGuidGenerator GuidGenerator => LazyServiceProvider.GetRequiredService<IGuidGenerator>();

    protected IAsyncQueryableExecuter AsyncExecuter => LazyServiceProvider.GetRequiredService<IAsyncQueryableExecuter>();

    protected IUnitOfWork CurrentUnitOfWork => LazyServiceProvider.GetRequiredService<IUnitOfWork>();

    protected IClock Clock => LazyServiceProvider.GetRequiredService<IClock>();

    protected IStringLocalizer L => _localizer ??= new JsonStringLocalizer(
        LocalizationResource ?? LazyServiceProvider.GetRequiredService<IOptions<AbpLocalizationOptions>>().Value.DefaultResourceType!);
}
