/*
 * Presents a list of choices that the user checks and unchecks, returning the checked ones on
 * Valid or null on Cancel. Choices holds the caller's list, whose IsSelected flags are changed in
 * place.
 */
using SelvoLio.Views.Kiosk;
using SelvoLio.Views.KioskBlazor.State;

namespace SelvoLio.Views.KioskBlazor.Overlays;

/// <summary>Choix proposé dans un sélecteur</summary>
public sealed class KioskSelectionChoice
{
    public required string Name { get; init; }
    public string? Detail { get; init; }
    public string? ImageUrl { get; init; }
    public required object Tag { get; init; }
    public bool IsSelected { get; set; }
}

/// <summary>
/// Modèle du sélecteur à choix multiples. "Valider" retourne les choix cochés.
/// </summary>
public sealed class KioskSelectionModel : KioskOverlayModel<IReadOnlyList<KioskSelectionChoice>>, ICancellableOverlay
{
    public KioskSelectionModel(string title, string? message, List<KioskSelectionChoice> choices)
    {
        Title = title;
        Message = message;
        Choices = choices;
    }

    public string Title { get; }
    public string? Message { get; }
    public IReadOnlyList<KioskSelectionChoice> Choices { get; }

    public int SelectedCount => Choices.Count(c => c.IsSelected);
    public bool IsAllSelected => Choices.Count > 0 && SelectedCount == Choices.Count;

    public void Toggle(KioskSelectionChoice choice)
    {
        choice.IsSelected = !choice.IsSelected;
        NotifyChanged();
    }

    public void ToggleAll()
    {
        // When every choice is checked, ToggleAll unchecks all; otherwise it checks all. An empty
        // list never counts as all selected.
        bool select = !IsAllSelected;
        foreach (KioskSelectionChoice choice in Choices)
            choice.IsSelected = select;

        NotifyChanged();
    }

    /// <summary>
    /// Returns a new list of the checked choices, which may be empty.
    /// </summary>
    public void Valid() => Complete(Choices.Where(c => c.IsSelected).ToList());

    public void Cancel() => Complete(null!);
}
