using Microsoft.AspNetCore.Components;

namespace Brimera.Blazor.Core.Controls;

/// <summary>
/// Grille de tuiles d'icônes sur le <see cref="TouchDialog"/> — pour désigner un workflow,
/// un magasin ou une catégorie.
/// </summary>
public partial class TouchChoiceDialog
{
    /// <summary>
    /// Affiche le survol.
    /// </summary>
    [Parameter]
    public bool Visible { get; set; }

    /// <summary>
    /// Titre du survol.
    /// </summary>
    [Parameter]
    public string Title { get; set; } = string.Empty;

    /// <summary>
    /// Les tuiles affichées.
    /// </summary>
    [Parameter, EditorRequired]
    public IReadOnlyList<ChoiceOption> Options { get; set; } = [];

    /// <summary>
    /// Nombre de colonnes de la grille.
    /// </summary>
    [Parameter]
    public int ColumnCount { get; set; } = 1;

    /// <inheritdoc cref="TouchDialog.AccentColor" />
    [Parameter]
    public string? AccentColor { get; set; }

    /// <inheritdoc cref="TouchDialog.Centered" />
    [Parameter]
    public bool Centered { get; set; }

    /// <summary>
    /// Phrase de consigne sous le titre — «Choisissez le type d'étiquette.».
    /// </summary>
    [Parameter]
    public string? Message { get; set; }

    /// <summary>
    /// Tuile retenue à l'ouverture. En mode multiple, c'est le jeu de sélection initial — un
    /// cumul («Rangement» + «Fleurs») affiche les deux cochées, libre à l'utilisateur d'en
    /// décocher une.
    /// </summary>
    [Parameter]
    public IReadOnlyList<ChoiceOption>? InitialSelection { get; set; }

    /// <summary>
    /// <c>true</c> pour un cumul — plusieurs tuiles à la fois.
    /// </summary>
    [Parameter]
    public bool Multiple { get; set; }

    /// <summary>
    /// Nombre maximum de tuiles retenues en mode multiple. <c>0</c> — aucun plafond. Les
    /// autres restent visibles mais ne réagissent plus.
    /// </summary>
    [Parameter]
    public int MaxSelection { get; set; }

    /// <summary>
    /// En mode <b>unique</b> : taper une tuile la valide aussitôt, sans passer par le bouton
    /// Valider. Ignoré en mode multiple, où l'on émonde et sélectionne avant de confirmer.
    /// </summary>
    [Parameter]
    public bool ConfirmOnSelect { get; set; }

    /// <summary>
    /// Annuler ou refermer le survol.
    /// </summary>
    [Parameter]
    public EventCallback OnCancel { get; set; }

    /// <summary>
    /// Valider le choix — au bouton Valider, ou dès l'appui d'une tuile en mode unique avec
    /// <see cref="ConfirmOnSelect"/>.
    /// </summary>
    [Parameter]
    public EventCallback<IReadOnlyList<ChoiceOption>> OnSubmit { get; set; }

    /// <summary>
    /// <c>false</c> — Valider reste possible sans aucune tuile retenue.
    /// </summary>
    [Parameter]
    public bool RequireSelection { get; set; } = true;

    /// <summary>
    /// Libellé du bouton de confirmation, «Valider» par défaut.
    /// </summary>
    [Parameter]
    public string ConfirmText { get; set; } = "Valider";

    /// <summary>
    /// Libellé du bouton d'annulation, «Annuler» par défaut.
    /// </summary>
    [Parameter]
    public string CancelText { get; set; } = "Annuler";

    /// <summary>
    /// Selection is matched against Options through ChoiceOption's own equality (Contains, Remove),
    /// so initial items must compare equal to the displayed tiles to appear checked.
    /// </summary>
    private readonly List<ChoiceOption> _Selected = [];
    private bool _WasVisible;

    /// <summary>
    /// Zero means no cap. With MaxSelection 2 and two tiles held, the dialog is full and only the
    /// held tiles stay clickable.
    /// </summary>
    private bool IsFull => MaxSelection > 0 && _Selected.Count >= MaxSelection;

    /// <inheritdoc />
    protected override void OnParametersSet()
    {
        // Persistant, donc monté masqué : l'initialisation a lieu à l'ouverture, pas au montage.
        if (Visible && !_WasVisible)
        {
            // Reset only on the hidden-to-visible transition, so a reopened dialog drops the
            // previous session's picks.
            _Selected.Clear();

            if (InitialSelection is not null)
            {
                // Not trimmed to MaxSelection. Three initial tiles under a cap of 2 leave the
                // dialog full until two are removed.
                _Selected.AddRange(InitialSelection);
            }
        }

        // Parameter updates while already open must not reset the user's current picks.
        _WasVisible = Visible;
    }

    private Task SelectAsync(ChoiceOption option)
    {
        if (Multiple)
        {
            // Deux chemins, selon que l'on émonde le cumulé ou que l'on en ajoute un.
            if (!_Selected.Remove(option) && !IsFull)
            {
                // Remove is tried first, so tapping a held tile deselects it even when full. A
                // tile is added only while under the cap.
                _Selected.Add(option);
            }

            return Task.CompletedTask;
        }

        // Single mode replaces rather than toggles, so at most one tile is ever held.
        _Selected.Clear();
        _Selected.Add(option);

        // Without ConfirmOnSelect, the tap only marks the tile and the Valider button submits.
        return ConfirmOnSelect ? Confirm() : Task.CompletedTask;
    }

    private Task Confirm()
    {
        // Checked here too because the tap-to-confirm path bypasses the disabled button.
        if (RequireSelection && _Selected.Count == 0)
        {
            return Task.CompletedTask;
        }

        // A copy is passed, so later taps cannot change the list the caller received.
        return OnSubmit.InvokeAsync(_Selected.ToArray());
    }
}
