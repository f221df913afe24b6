using Brimera.CarreWebComponents.Catalog;
using Brimera.CarreWebComponents.Models;
using Brimera.Objects.UIConfig;

namespace Brimera.CarreWebComponents.Services;

/// <summary>
/// Dialogues des pages web : une pile de modèles dont le dernier ouvert est affiché par les hôtes
/// (DialogHost), qui se redessinent à chaque <see cref="OnDialogChanged"/>. Un dialogue quitte la pile
/// quand son modèle demande sa fermeture, et celui qu'il recouvrait réapparaît.
/// </summary>
public class BlazorDialogService
{
    private readonly List<BlazorDialogModelBase> _Dialogs = [];

    /// <summary>Le dialogue affiché, null quand aucun n'est ouvert.</summary>
    public BlazorDialogModelBase? CurrentDialogModel => _Dialogs.Count > 0 ? _Dialogs[^1] : null;

    /// <summary>Levé à chaque ouverture et fermeture.</summary>
    public event Action? OnDialogChanged;

    public void ShowDialog(BlazorDialogModelBase model)
    {
        model.CloseRequested += () => Close(model);
        _Dialogs.Add(model);
        OnDialogChanged?.Invoke();
    }

    /// <summary>
    /// Saisie d'un nombre entre <paramref name="min"/> et <paramref name="max"/> : au pavé, ou par pas de
    /// <paramref name="step"/> quand <paramref name="isRange"/> est vrai.
    /// </summary>
    public void ShowNumberDialog(string title, string? message, double? value, double min, double max, double step,
                                 int decimals, bool isRange, string? unit, Action<bool?, double?> callback)
    {
        ShowDialog(isRange
            ? new NumberStepperDialogModel(title, message, value, min, max, step, decimals, unit, callback)
            : new NumberInputDialogModel(title, message, value, min, max, decimals, unit, callback));
    }

    /// <summary>Saisie des marges « Gauche,Haut,Droite,Bas ».</summary>
    public void ShowMarginDialog(string title, string? margin, Action<bool?, string?> callback)
        => ShowDialog(new MarginInputDialogModel(title, margin, callback));

    /// <summary>Choix d'une couleur parmi les couleurs tactiles, la palette et les couleurs déjà employées.</summary>
    public void ShowColorSelectDialog(string title, string? selectedColor, Action<bool, string?> callback,
                                      ColorPalette? colorPalette = null, IEnumerable<string>? usedColors = null,
                                      IReadOnlyDictionary<string, string>? usedColorPaths = null)
        => ShowDialog(new ColorSelectDialogModel(title, TouchColors.V4Colors, selectedColor, callback, colorPalette,
                                                 usedColors, usedColorPaths));

    /// <summary>Choix d'une entrée, celle de libellé <paramref name="selectedLabel"/> présélectionnée.</summary>
    public void ShowChoiceDialog(string title, string? label, IEnumerable<ChoiceItem> choices, string? selectedLabel,
                                 Action<bool, ChoiceItem?> onResult)
    {
        var model = new ChoiceDialogModel(title, label, choices, callback: onResult);
        model.SelectedChoice = model.Choices.FirstOrDefault(choice => choice.Label == selectedLabel);
        ShowDialog(model);
    }

    /// <summary>
    /// Saisie d'un texte, sur une ligne ou en zone multiligne ; <paramref name="maxPreviewChar"/> borne sa
    /// longueur.
    /// </summary>
    public void ShowEntryDialog(string title, string? message, string? defaultValue, string? placeholder, bool multiline,
                                int? maxPreviewChar, Action<bool?, string?> done)
    {
        ShowDialog(multiline
            ? new EditorInputDialogModel(title, message, defaultValue, maxPreviewChar ?? 0, done)
            : new EntryInputDialogModel(title, message, defaultValue, placeholder, null, null, false, maxPreviewChar, done));
    }

    private void Close(BlazorDialogModelBase model)
    {
        // A model asked twice to close is removed once.
        if (_Dialogs.Remove(model))
            OnDialogChanged?.Invoke();
    }
}
