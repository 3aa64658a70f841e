// Stand-in for ABP's JSON localization (Volo.Abp.Localization): reads the embedded Localization/<Name>/en.json of a resource type's assembly.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text.Json;
using Microsoft.Extensions.Localization;

namespace Volo.Abp.Localization;

[AttributeUsage(AttributeTargets.Class)]
public class LocalizationResourceNameAttribute : Attribute
{
    public string Name { get; }

    public LocalizationResourceNameAttribute(string name)
    {
        Name = name;
    }
}

public class AbpLocalizationOptions
{
    public Type? DefaultResourceType { get; set; }
}

public class JsonStringLocalizer : IStringLocalizer
{
    private readonly Dictionary<string, string> _texts;

    public JsonStringLocalizer(Type resourceType)
    {
        var name = resourceType.GetCustomAttribute<LocalizationResourceNameAttribute>()?.Name ?? resourceType.Name;
        var assembly = resourceType.Assembly;
        // This stub never consults the current culture. ABP picks the file for the current UI
        // culture and falls back through its parent cultures.
        var resourceName = assembly.GetManifestResourceNames().Single(x => x.EndsWith($"Localization.{name}.en.json"));
        using var stream = assembly.GetManifestResourceStream(resourceName)!;
        using var document = JsonDocument.Parse(stream);
        _texts = document.RootElement.GetProperty("texts").Deserialize<Dictionary<string, string>>()!;
    }

    public LocalizedString this[string name] =>
        _texts.TryGetValue(name, out var value) ? new LocalizedString(name, value) : new LocalizedString(name, name, resourceNotFound: true);

    public LocalizedString this[string name, params object[] arguments]
    {
        get
        {
            var text = this[name];
            return new LocalizedString(name, string.Format(text.Value, arguments), text.ResourceNotFound);
        }
    }

    public IEnumerable<LocalizedString> GetAllStrings(bool includeParentCultures) => _texts.Select(x => new LocalizedString(x.Key, x.Value));
}
