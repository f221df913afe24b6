/*
 * Resolves localized strings from JSON objects embedded in the assembly of TResource, with one
 * resource per two-letter language code. Each language's table is loaded at most once into a
 * static cache that is shared by all instances with the same TResource. A lookup tries the current
 * UI language first, then French, and finally returns the key itself, flagged as not found. The
 * extension method registers the localizer as a singleton.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.Json.Serialization;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Localization;

namespace Brimera.CarreWebComponents.Services;

public sealed class EmbeddedJsonStringLocalizer<TResource> : IStringLocalizer<TResource>
{
    /// <summary>
    /// Keyed by two-letter language code. A missing resource is cached as an empty table, so it is
    /// never searched for again.
    /// </summary>
    private static readonly ConcurrentDictionary<string, IReadOnlyDictionary<string, string>> S_Tables = new();
    private const string FallbackLanguage = "fr";

    public LocalizedString this[string name]
    {
        get
        {
            bool found = Table.TryGetValue(name, out string? value)
                      || Fallback.TryGetValue(name, out value);
            // When neither table has the key, the key itself becomes the value, so callers still
            // get displayable text.
            return new LocalizedString(name, found ? value! : name, resourceNotFound: !found);
        }
    }

    public LocalizedString this[string name, params object[] arguments]
    {
        get
        {
            // Formatting uses CurrentCulture, while the lookup used CurrentUICulture. A missing
            // key is used as the format string itself.
            LocalizedString template = this[name];
            return new LocalizedString(name,
                string.Format(CultureInfo.CurrentCulture, template.Value, arguments),
                template.ResourceNotFound);
        }
    }

    /// <summary>
    /// Lists only the current language's table. Fallback entries are not merged, and
    /// includeParentCultures is not consulted.
    /// </summary>
    public IEnumerable<LocalizedString> GetAllStrings(bool includeParentCultures)
        => Table.Select(entry => new LocalizedString(entry.Key, entry.Value, resourceNotFound: false));

    private static IReadOnlyDictionary<string, string> Table => Load(CultureInfo.CurrentUICulture.TwoLetterISOLanguageName);
    private static IReadOnlyDictionary<string, string> Fallback => Load(FallbackLanguage);

    private static IReadOnlyDictionary<string, string> Load(string language) =>
        S_Tables.GetOrAdd(language, lang =>
        {
            Type resourceType = typeof(TResource);
            using Stream? stream = resourceType.Assembly
                .GetManifestResourceStream($"{resourceType.FullName}.{lang}.json");
            return stream is null
                ? new Dictionary<string, string>()
                : System.Text.Json.JsonSerializer.Deserialize(stream, EmbeddedJsonContext.Default.DictionaryStringString)
                  ?? new Dictionary<string, string>();
        });
}

[JsonSerializable(typeof(Dictionary<string, string>))]
internal sealed partial class EmbeddedJsonContext : JsonSerializerContext { }

public static class EmbeddedJsonLocalizationExtensions
{
    public static Microsoft.Extensions.DependencyInjection.IServiceCollection AddEmbeddedJsonLocalizer<TResource>(
        this Microsoft.Extensions.DependencyInjection.IServiceCollection services)
            => services.AddSingleton<IStringLocalizer<TResource>, EmbeddedJsonStringLocalizer<TResource>>();
}
