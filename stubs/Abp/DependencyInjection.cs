// Stand-in for ABP's Volo.Abp.DependencyInjection: the marker of conventionally registered transient services.
namespace Volo.Abp.DependencyInjection;

public interface ITransientDependency
{
}
