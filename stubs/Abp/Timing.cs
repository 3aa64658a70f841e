// Stand-in for ABP's Volo.Abp.Timing.IClock.
using System;
using Volo.Abp.DependencyInjection;

namespace Volo.Abp.Timing;

public interface IClock
{
    DateTime Now { get; }
}

public class Clock : IClock, ITransientDependency
{
    public DateTime Now => DateTime.Now;
}
