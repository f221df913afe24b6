using System;
using System.ComponentModel;
using System.Linq;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Maui.Storage;
using Brimera.ApplicationObjects;
using SelvoLio.ViewModels;

namespace SelvoLio.Views.PosHost;

/// <summary>
/// Le formulaire d'un set (formule) sur le Pad : les étapes et leurs choix, la formule courante et ses quantités, le rail des gestes
/// sur le choix courant (+1, −1, commentaires, niveaux) et la barre de chiffres. Il s'appuie sur le VM du set de l'instance courante
/// de la session (<see cref = "PosSetSessionViewModel" />). Quand une étape n'a pas assez de choix après un ordre, ou en a trop,
/// le message s'affiche sous les onglets des étapes.
/// </summary>
public partial class PadSetModal
{
    #region Settings

    // Le réglage de la barre de chiffres, gardé dans les préférences. Par défaut cachée.
    private const string DigitsKey = "PosHost.SetDigitsBar";

    /// <summary>
    /// The stored setting is read once, when the component is created.
    /// </summary>
    private bool _DigitsShown = Preferences.Default.Get(DigitsKey, false);

    #endregion
    #region Fields

    // La hauteur du rail de la saisie, relue à l'ouverture du formulaire.
    private int _RailHeight;

    // Les choix de l'étape et ses onglets sont repliés (un toucher sur le nom de la formule).
    private bool _ProductsHidden;

    #endregion
    #region Properties

    // La session du set ;
    // le set affiché est celui de l'instance courante.
    [Parameter][EditorRequired] public PosSetSessionViewModel Session { get; set; } = null!;
    #endregion

    /// <summary>
    /// This is only valid while Session.Current is set. The markup renders nothing otherwise, but
    /// code outside rendering must not reach this without that check.
    /// </summary>
    private PosSalesOrderDetailSetOverlayViewModel Vm => Session.Current!.Vm;

    /// <summary>
    /// Prépare les liens vers le set de l'instance et la hauteur du rail.
    /// </summary>
    protected override void OnInitialized()
    {
        // "pad" is the key under which the entry rail's height is stored. A value of 0 or less
        // keeps the CSS default of 44 px.
        _RailHeight = RailStore.LoadHeight("pad");
        Session.PropertyChanged += OnSessionChanged;
        Session.Entries.CollectionChanged += OnEntriesChanged;
        Bind();
    }

    /// <summary>
    /// Relie l'affichage au set de l'instance courante (il change quand une autre instance de la session est choisie).
    /// </summary>
    private void Bind()
    {
        PosSalesOrderDetailSetOverlayViewModel? vm = Session.Current?.Vm;
        // Nothing happens for the same instance, so OnChanged and the watchers are never
        // subscribed twice. For a new instance, the old one is always released first.
        if (ReferenceEquals(vm, _Bound))
        {
            return;
        }
        Unbind();
        _Bound = vm;
        if (vm == null)
        {
            return;
        }
        vm.PropertyChanged += OnChanged;
        // Les ajouts et retraits dans les listes ne passent pas par PropertyChanged : on les suit sur les collections.
        _ItemsWatcher = new PadCollectionWatcher<PosSetProductItemModel>(vm.CurrentStepItems, Invalidate);
        _StepsWatcher = new PadCollectionWatcher<PosSetStepModel>(vm.Steps, Invalidate);
    }

    /// <summary>
    /// Se retire du set affiché.
    /// </summary>
    private void Unbind()
    {
        if (_Bound != null)
        {
            _Bound.PropertyChanged -= OnChanged;
        }
        _ItemsWatcher?.Dispose();
        _StepsWatcher?.Dispose();
        _ItemsWatcher = null;
        _StepsWatcher = null;
        _Bound = null;
        // La planche du set précédent ne doit pas valoir pour le suivant.
        _Touched = null;
        _MissingStep = null;
        _PendingQty = string.Empty;
    }

    /// <summary>
    /// Suit les changements de la session du set (set d'une autre instance).
    /// </summary>
    private void OnSessionChanged(object? sender, PropertyChangedEventArgs e)
    {
        Bind();
        Invalidate();
    }

    /// <summary>
    /// Suit les ajouts et retraits de formule.
    /// </summary>
    private void OnEntriesChanged(object? sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
    {
        Invalidate();
    }

    /// <summary>
    /// Reprend les changements du set affiché.
    /// </summary>
    private void OnChanged(object? sender, PropertyChangedEventArgs e)
    {
        // A remembered missing step no longer counts once another step is selected, so the message
        // does not reappear when the user comes back to it later.
        if (!ReferenceEquals(_MissingStep, _Bound?.SelectedStep))
        {
            _MissingStep = null;
        }
        Invalidate();
    }

    /// <summary>
    /// Lance un ordre du set et retient l'étape sélectionnée s'il lui manque encore des choix.
    /// </summary>
    private void Press(System.Windows.Input.ICommand command)
    {
        // The command always runs with a null parameter.
        command.Execute(null);
        PosSalesOrderDetailSetOverlayViewModel? vm = Vm;
        // This runs after the command has acted, so it tests the step that is selected afterwards.
        // The missing-items message only shows for this step. A step with no minimum, or one that
        // already has enough items, clears it.
        _MissingStep = vm.SelectedStep is { GMinSelCount: > 0 } step && step.TotalQty < step.GMinSelCount ? step : null;
    }

    /// <summary>
    /// Redessine le formulaire depuis le fil du composant.
    /// </summary>
    private void Invalidate()
    {
        // Changes can come from outside the component's render context, so the redraw is
        // marshalled through InvokeAsync. The returned task is not awaited.
        _ = InvokeAsync(StateHasChanged);
    }

    // L'élément visé par le rail : le dernier touché s'il est encore choisi dans l'étape, sinon le dernier choisi de l'étape.
    private PosSetProductItemModel? Current => _Touched is { IsSelected: true } touched && Vm.CurrentStepItems.Contains(touched)
        ? touched
        : Vm.CurrentStepItems.LastOrDefault(item => item.IsSelected);

    /// <summary>
    /// Touche un choix : avec un nombre entré, il fixe d'un coup ses exemplaires ; la ligne touchée devient l'ordre du rail.
    /// </summary>
    private void Touch(PosSetProductItemModel item)
    {
        // An entered number only replaces the normal touch in a multi-choice set and when it
        // parses. In every case the number is used up by this touch.
        if (_PendingQty.Length > 0 && Vm.IsMultiChoice && int.TryParse(_PendingQty, out var qty))
        {
            Vm.SetItemQty(item, qty);
        }
        else
        {
            item.TouchCommand?.Execute(item);
        }
        _PendingQty = string.Empty;
        _Touched = item;
    }

    /// <summary>
    /// Affiche ou cache la barre de chiffres et garde le réglage.
    /// </summary>
    private void ToggleDigits()
    {
        // The flag is flipped and the new value is stored in the same step, so the preference
        // always matches what is shown.
        Preferences.Default.Set(DigitsKey, _DigitsShown = !_DigitsShown);
    }

    /// <summary>
    /// Pose un chiffre de la barre de saisie : le nombre se construit chiffre par chiffre.
    /// </summary>
    private void PendDigit(int digit)
    {
        var next = _PendingQty + digit;
        // The pending number holds at most four digits: "12" then 3 gives "123", and a fifth digit
        // empties it. "0000" also empties it, but "000" is kept.
        _PendingQty = next.Length > 4 || next == "0000" ? string.Empty : next;
    }

    /// <summary>
    /// Change d'étape sur un choix touché (l'étape cliquée d'abord) ; le rail vise ensuite l'élément touché.
    /// </summary>
    private void Choose(PosSetStepModel step, PosSetProductItemModel item)
    {
        // The step is selected before the item is remembered. Otherwise Current would look for the
        // item among the items of the old step and fall back to another choice.
        step.SelectStepCommand?.Execute(step);
        _Touched = item;
    }

    /// <summary>
    /// Each adjective can hold several lines, and each line counts as its own comment. Null and
    /// blank lines are dropped: "a\nb", null and " " give "a, b".
    /// </summary>
    private static string Comments(PosSetProductItemModel item) => string.Join(", ", new[] { item.Adjective1, item.Adjective2, item.Adjective3 }
        .SelectMany(adjective => adjective?.Split('\n') ?? [])
        .Where(comment => !string.IsNullOrWhiteSpace(comment)));

    /// <summary>
    /// Se retire du set (le lien des entrées et le suivi du set affiché).
    /// </summary>
    public void Dispose()
    {
        // The session handlers are removed here, and Unbind then releases the instance that is
        // shown.
        Session.PropertyChanged -= OnSessionChanged;
        Session.Entries.CollectionChanged -= OnEntriesChanged;
        Unbind();
    }

    // Les couleurs fixes du Pad (set-flat) ne sont pas appliquées.
    private static readonly bool IsPad = false;

    private string _PendingQty = string.Empty;

    // Le choix touché en dernier (suit le set affiché).
    private PosSetProductItemModel? _Touched;
    private PosSetStepModel? _MissingStep;

    // Le set affiché, celui de l'instance courante.
    private PosSalesOrderDetailSetOverlayViewModel? _Bound;
    private PadCollectionWatcher<PosSetProductItemModel>? _ItemsWatcher;
    private PadCollectionWatcher<PosSetStepModel>? _StepsWatcher;

    // Les chiffres de la barre de saisie, de gauche à droite.
    private static readonly int[] S_Digits = [0, 1, 2, 3, 4, 5, 6, 7, 8, 9];

    private static bool French =>
        BusinessContext.Current.CurrentLanguage == EAppLanguage.French;

    // Un tracé SVG simple des boutons des barres du haut.
    private static RenderFragment Glyph(string path) => __builder =>
    {
        __builder.OpenElement(0, "svg");
        __builder.AddAttribute(1, "viewBox", "0 0 24 24");
        __builder.AddAttribute(2, "aria-hidden", "true");
        __builder.AddContent(3, (MarkupString)path);
        __builder.CloseElement();
    };

    private static RenderFragment Icon(string gesture)
    {
        // Le tracé d'un geste vient du catalogue des gestes embarqués ; un geste inconnu s'affiche en texte.
        var action = RailCatalog.Find(gesture);
        // Gestures missing from the catalogue show their name as text instead of an icon.
        return action == null ? (__builder => __builder.AddContent(0, gesture)) : (__builder =>
        {
            __builder.OpenElement(1, "svg");
            __builder.AddAttribute(2, "viewBox", "0 0 24 24");
            __builder.AddAttribute(3, "fill", action.Filled ? "currentColor" : "none");
            __builder.AddAttribute(4, "stroke", action.Filled ? "none" : "currentColor");
            __builder.AddAttribute(5, "stroke-width", "2.2");
            __builder.AddAttribute(6, "stroke-linecap", "round");
            __builder.AddAttribute(7, "stroke-linejoin", "round");
            __builder.AddAttribute(8, "aria-hidden", "true");
            __builder.AddContent(9, (MarkupString)action.Icon);
            __builder.CloseElement();
        });
    }
}
