#pragma warning disable BL0006
using System.ComponentModel;
using Microsoft.AspNetCore.Components;
using SelvoLio.ViewModels;
using Brimera.Objects.Pos;

namespace SelvoLio.Views.PosHost;

/// <summary>
/// Sélection des adjectifs d'un article. Une section par catégorie d'adjectif,
/// valeurs affichées en boutons. Le bouton « Suivant » passe à la section
/// suivante / valide l'item courant sur la dernière.
/// <para>
/// Le composant relance un rendu sur tout changement de propriété du VM ainsi
/// que sur les changements des collections <c>CurrentAdjectiveItems</c> et
/// <c>AdjectiveSteps</c>.
/// </para>
/// </summary>
public partial class PadAdjectiveModal : ComponentBase, IDisposable
{
    /// <summary>ViewModel du modal d'adjectifs.</summary>
    [Parameter, EditorRequired] public PosDetailAdjectiveOverlayViewModel Vm { get; set; } = null!;

    PadCollectionWatcher<PosAdjectiveItemModel>? _ItemsWatcher;   // valeurs de la section courante
    PadCollectionWatcher<PosAdjectiveStepModel>? _StepsWatcher;   // points d'étape (sections)

    protected override void OnInitialized()
    {
        Vm.PropertyChanged += OnChanged;
        // Watchers bind to the collection instances held now; replacing a collection on the Vm
        // leaves its watcher on the old one.
        _ItemsWatcher = new PadCollectionWatcher<PosAdjectiveItemModel>(Vm.CurrentAdjectiveItems, Invalidate);
        _StepsWatcher = new PadCollectionWatcher<PosAdjectiveStepModel>(Vm.AdjectiveSteps, Invalidate);
    }

    /// <summary>
    /// Any property change, whatever its name, triggers a full re-render.
    /// </summary>
    void OnChanged(object? sender, PropertyChangedEventArgs e) => Invalidate();

    /// <summary>
    /// Collection and property events can arrive off the render thread, hence InvokeAsync rather
    /// than a direct StateHasChanged.
    /// </summary>
    void Invalidate() => InvokeAsync(StateHasChanged);

    // Points d'étape du flux (un par section d'adjectifs).
    IReadOnlyList<PadStepDot> Dots => Vm.AdjectiveSteps
        .Select(step => new PadStepDot(step.Index + 1, step.DisplayCategoryName, step.IsSelected, step.IsCompleted,
                                       () => step.SelectCommand?.Execute(null)))
        .ToList();

    // Chevron droit : section suivante, sauf la dernière → valider l'article.
    void Right()
    {
        // On the last section the right button confirms the item instead of advancing, matching
        // RightText.
        if (Vm.IsLastStep) Vm.ValidCommand.Execute(null);
        else Vm.NextCommand.Execute(null);
    }
    //-------------------------------------------------------------------------------------
    PosProductAdjectiveConfig? Config => Vm.PosAppearanceConfig?.ProductAdjective;

    /// <summary>
    /// The left button cancels on the first section and goes back otherwise; labels fall back to
    /// defaults when configuration is absent.
    /// </summary>
    string LeftText => Vm.IsFirstStep
        ? Text(Config?.CancelButton?.Text?.Text, "Annuler")
        : Text(Config?.BackButton?.Text?.Text, "Retour");

    string RightText => Vm.IsLastStep
        ? Text(Config?.ConfirmButton?.Text?.Text, "Valider")
        : Text(Config?.NextButton?.Text?.Text, "Suivant");

    /// <summary>
    /// Whitespace-only configured text counts as missing, so a blank label never shows.
    /// </summary>
    static string Text(string? configured, string fallback) =>
        string.IsNullOrWhiteSpace(configured) ? fallback : configured;

    public void Dispose()
    {
        Vm.PropertyChanged -= OnChanged;
        // Watchers are disposed so collection handlers no longer reach this component.
        _ItemsWatcher?.Dispose();
        _StepsWatcher?.Dispose();
    }
}
#pragma warning restore BL0006
