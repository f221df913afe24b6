/*
 * Holds the state of three dialogs: single choice, multiple choice and colour pick. A view reads
 * the state and then finishes the dialog through Valid, Cancel or a Select method. Each model is
 * filled once in its constructor, and afterwards only the selection fields change. Finishing calls
 * the base class RequestClose and then reports the outcome to the optional callback as a success
 * flag plus the result, except in the colour dialog, which reports before closing. Choice lists
 * are copied into new lists at construction, so later changes to the caller's sequence do not
 * reach the dialog.
 */
using Brimera.Objects.UIConfig;

namespace Brimera.CarreWebComponents.Models;

#region ChoiceDialogModel

/// <summary>
/// Modèle pour un dialogue de choix (boutons ChoiceItem)
/// Le callback reçoit le choix sélectionné (null si annulé)
/// </summary>
public class ChoiceDialogModel : BlazorDialogModelBase
{
    /// <summary>
    /// Copied with ToList in the constructor, so the caller's enumerable is enumerated only once,
    /// at construction.
    /// </summary>
    public IReadOnlyList<ChoiceItem> Choices { get; private set; }
    /// <summary>
    /// Stays null until the view sets it, so Valid without a pick reports true with a null choice.
    /// </summary>
    public ChoiceItem? SelectedChoice { get; set; }
    public int ColumnCount { get; private set; }
    
    /// <summary>
    /// Receives true with the selected choice from Valid, or false with null from Cancel, and is
    /// skipped when null.
    /// </summary>
    public Action<bool, ChoiceItem?>? Callback { get; private set; }
    
    public ChoiceDialogModel(
        string? title, 
        string? message, 
        IEnumerable<ChoiceItem> choices, 
        int columnCount = 1,
        Action<bool, ChoiceItem?>? callback = null)
    {
        Title = title;
        Message = message;
        Choices = choices.ToList();
        ColumnCount = columnCount;
        Callback = callback;
    }

    /// <summary>
    /// Reads the selection and the callback first, then invokes the callback only after
    /// RequestClose returns, so the handler runs once the close has been requested.
    /// </summary>
    public void Valid()
    {
        var result = SelectedChoice;
        var callback = Callback;
        RequestClose();
        callback?.Invoke(true, result);
    }

    public void Cancel()
    {
        var callback = Callback;
        RequestClose();
        callback?.Invoke(false, null);
    }
}

#endregion

#region MultiChoiceDialogModel

/// <summary>
/// Modèle pour un dialogue de choix multiple (ChoiceItems avec checkboxes)
/// Le callback reçoit la liste des choix sélectionnés
/// </summary>
public class MultiChoiceDialogModel : BlazorDialogModelBase
{
    public IReadOnlyList<ChoiceItem> Choices { get; private set; }
    /// <summary>
    /// Built as a fresh HashSet in the constructor, so duplicate initial selections collapse into
    /// one entry and the caller's collection is not shared.
    /// </summary>
    public HashSet<ChoiceItem> SelectedChoices { get; private set; }
    public int ColumnCount { get; private set; }
    
    public Action<bool, List<ChoiceItem>>? Callback { get; private set; }

    public MultiChoiceDialogModel(
        string? title, 
        string? message, 
        IEnumerable<ChoiceItem> choices, 
        IEnumerable<ChoiceItem>? selectedChoices = null,
        int columnCount = 1,
        Action<bool, List<ChoiceItem>>? callback = null)
    {
        Title = title;
        Message = message;
        Choices = choices.ToList();
        SelectedChoices = [.. selectedChoices ?? []];
        ColumnCount = columnCount;
        Callback = callback;
    }

    /// <summary>
    /// Add returns false when the item is already present, and that case triggers removal, so
    /// toggling the same item twice leaves the set as it was.
    /// </summary>
    public void ToggleSelection(ChoiceItem item)
    {
        if (!SelectedChoices.Add(item))
            SelectedChoices.Remove(item);
    }

    public void Valid()
    {
        // Snapshot into a new List so the handler gets a list independent of the set; its order
        // follows the set's enumeration, not the order of Choices.
        var result = SelectedChoices.ToList();
        var callback = Callback;
        RequestClose();
        callback?.Invoke(true, result);
    }

    public void Cancel()
    {
        var callback = Callback;
        RequestClose();
        // The list argument is null here, so handlers should read it only when the flag is true.
        callback?.Invoke(false, null!);
    }
}

#endregion

#region ColorSelectDialogModel

/// <summary>
/// Representation d'une couleur avec un nom d'affichage et un code hex.
/// </summary>
public record NamedColor(string Name, string Hex);

/// <summary>
/// Modèle pour un dialogue de sélection de couleur avec des boutons pré-remplis
/// </summary>
public class ColorSelectDialogModel : BlazorDialogModelBase
{
    public IReadOnlyList<string> ColorList { get; private set; }
    public IReadOnlyList<NamedColor> PaletteColors { get; private set; }
    public IReadOnlyList<string> UsedColors { get; private set; }
    /// <summary>
    /// Mapping couleur hex → chemin catégorie JSON (clé en minuscules).
    /// Exemple : "#a12cd2" → "services-bureaux/couleurs/photo"
    /// </summary>
    public IReadOnlyDictionary<string, string>? UsedColorPaths { get; private set; }
    public string? SelectedColor { get; set; }

    public Action<bool, string?>? Callback { get; private set; }

    public ColorSelectDialogModel(
        string? title,
        IEnumerable<string> colorList,
        string? selectedColor = null,
        Action<bool, string?>? callback = null,
        ColorPalette? colorPalette = null,
        IEnumerable<string>? usedColors = null,
        IReadOnlyDictionary<string, string>? usedColorPaths = null)
    {
        Title = title;
        ColorList = colorList.ToList();
        SelectedColor = selectedColor;
        Callback = callback;
        // Missing used colours become an empty list so the view can enumerate without a null
        // check, whereas UsedColorPaths stays null when not given.
        UsedColors = usedColors?.ToList() ?? [];
        UsedColorPaths = usedColorPaths;

        // Construire les couleurs depuis la ColorPalette
        var palette = colorPalette ?? ColorPalette.DefaultPalette;
        // Eight fixed entries labelled in French, taking their values from the given palette or
        // from ColorPalette.DefaultPalette when none is passed.
        PaletteColors =
        [
            new("Primaire", palette.Primary),
            new("Secondaire", palette.Secondary),
            new("Succès", palette.Success),
            new("Danger", palette.Danger),
            new("Avertissement", palette.Warning),
            new("Information", palette.Info),
            new("Arrière-plan", palette.Background),
            new("Surface", palette.Surface)
        ];
    }

    /// <summary>
    /// Unlike the other dialogs, this one invokes the callback before RequestClose.
    /// </summary>
    public void SelectColor(string color)
    {
        SelectedColor = color;
        Callback?.Invoke(true, color);
        RequestClose();
    }

    public void SelectTransparent()
    {
        // Stores the literal word Transparent rather than a hex code, so consumers of
        // SelectedColor must accept both forms.
        SelectedColor = "Transparent";
        Callback?.Invoke(true, "Transparent");
        RequestClose();
    }

    public void Cancel()
    {
        Callback?.Invoke(false, null);
        RequestClose();
    }
}

#endregion
