using Brimera.ZalneRex.Agent.Contracts;
using static Brimera.ZalneRex.Agent.Contracts.AgentText;

namespace Brimera.CarreWebComponents.Agent.Components;

/// <summary>
/// Reads the server's catalogue of gestures: the gesture a suggestion names, the one a
/// suggestion switches to with the term that follows it, and a gesture by its tool name.
/// A suggestion names a gesture when it begins with its title (case, accents and
/// punctuation aside), e.g. "Modifier un prix : Café" names "Modifier un prix" with the term "Café".
/// </summary>
public static class ActionCatalog
{
    /// <summary>The gesture whose tool is <paramref name="tool"/>; null for an empty or unknown tool.</summary>
    public static ActionDeclaration? Find(IReadOnlyList<ActionDeclaration> catalog, string? tool)
        => string.IsNullOrEmpty(tool) ? null : catalog.FirstOrDefault(a => a.Tool == tool);

    /// <summary>The gesture the suggestion names, or null when it names none.</summary>
    public static ActionDeclaration? Offered(IReadOnlyList<ActionDeclaration> catalog, string suggestion)
        => RedirectFor(catalog, suggestion)?.Gesture;

    /// <summary>
    /// The gesture the suggestion names and the rest of the suggestion after its title, trimmed
    /// ("" when the suggestion is the title alone); null when it names none. The longest title wins.
    /// </summary>
    public static (ActionDeclaration Gesture, string Term)? RedirectFor(IReadOnlyList<ActionDeclaration> catalog, string suggestion)
    {
        var said = Flatten(suggestion ?? "");
        var gesture = catalog
            .Where(a => Flatten(a.Title) is { Length: > 0 } title
                && (said == title || said.StartsWith(title + " ", StringComparison.Ordinal)))
            .OrderByDescending(a => Flatten(a.Title).Length)
            .FirstOrDefault();
        if (gesture is null) return null;
        return (gesture, After(suggestion, Flatten(gesture.Title).Split(' ').Length));
    }

    /// <summary>The element id of a category on the Actions page, for links such as /actions#anchor.</summary>
    public static string CategoryAnchor(string category) => "cat-" + Flatten(category).Replace(' ', '-');

    /// <summary>The text after its first <paramref name="words"/> words, without the separators that follow them.</summary>
    private static string After(string text, int words)
    {
        var at = 0;
        for (var word = 0; word < words && at < text.Length; word++)
        {
            while (at < text.Length && !char.IsLetterOrDigit(text[at])) at++;
            while (at < text.Length && (char.IsLetterOrDigit(text[at]) || char.GetUnicodeCategory(text[at]) == System.Globalization.UnicodeCategory.NonSpacingMark)) at++;
        }
        while (at < text.Length && !char.IsLetterOrDigit(text[at])) at++;
        return text[at..].TrimEnd();
    }
}
