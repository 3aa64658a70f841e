// Stand-in for ABP's extra properties in Volo.Abp.Data.
using System.Collections.Generic;

namespace Volo.Abp.Data;

public class ExtraPropertyDictionary : Dictionary<string, object?>
{
}

public interface IHasExtraProperties
{
    ExtraPropertyDictionary ExtraProperties { get; }
}
