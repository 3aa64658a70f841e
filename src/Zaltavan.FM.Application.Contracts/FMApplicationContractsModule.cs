/*
 * ABP module for the contracts layer, initialized after the shared domain module it depends on.
 */
using Volo.Abp.Modularity;

namespace Zaltavan.FM;

[DependsOn(typeof(FMDomainSharedModule))]
public class FMApplicationContractsModule : AbpModule
{
}
