using Microsoft.Maui.Controls;

namespace SelvoLio.Resources.Styles;

/// <summary>
/// The public way to say what the C#-built styles call MAUI's internal AddFactory for: the style
/// is made when it is added (AddFactory made it on first use), an implicit one under its target
/// type, a keyed one under its key.
/// </summary>
internal static class ResourceDictionaryFactories
{
    public static void AddFactory(this ResourceDictionary dictionary, Type targetType, Func<object> factory, bool shared) =>
        dictionary.Add((Style)factory());

    public static void AddFactory(this ResourceDictionary dictionary, string key, Func<object> factory, bool shared) =>
        dictionary.Add(key, factory());
}
