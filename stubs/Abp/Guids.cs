// Stand-in for ABP's Volo.Abp.Guids.IGuidGenerator.
using System;
using Volo.Abp.DependencyInjection;

namespace Volo.Abp.Guids;

public interface IGuidGenerator
{
    Guid Create();
}

public class SimpleGuidGenerator : IGuidGenerator, ITransientDependency
{
    /// <summary>
    /// Random GUIDs here. ABP's default generator makes sequential ones.
    /// </summary>
    public Guid Create() => Guid.NewGuid();
}
