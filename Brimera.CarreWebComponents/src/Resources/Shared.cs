namespace Brimera.CarreWebComponents.Resources;

/// <summary>
/// Empty marker type that gives IStringLocalizer a key for the shared texts (Shared.fr.json, Shared.en.json).
/// </summary>
public sealed class Shared
{
}
