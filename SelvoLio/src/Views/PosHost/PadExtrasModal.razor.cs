using SelvoLio.ViewModels;
using Microsoft.AspNetCore.Components;
namespace SelvoLio.Views.PosHost;

/// <summary>Le panneau « Ajouter ces extras ? », autonome sur le POS, par-dessus la liste du panier : l'article, ses extras et les boutons « −1 » et « Commentaires » à leur droite (remarque du 27/11/2026, liste au 03/12/2026).</summary>
public partial class PadExtrasModal : IDisposable
{
    [Parameter, EditorRequired] public PosExtrasModel Vm { get; set; } = default!;

    // L'icône des boutons du panneau (« −1 », commentaire) prend la couleur du rail comme dans le panneau commentaires (charte d'accent) : seulement sur Pad, le POS n'a pas de rail.
    private static readonly bool IsPad;

    /// <summary>
    /// Read on every render, so a language switch shows on the next one.
    /// </summary>
    private static bool
        French => Brimera.ApplicationObjects.BusinessContext.Current.CurrentLanguage == Brimera.ApplicationObjects.EAppLanguage.French;

    protected override void OnInitialized() => Vm.Changed += OnChanged;
    /// <summary>
    /// Changed may be raised off the renderer's thread, so the re-render goes through InvokeAsync;
    /// the task is discarded because the handler cannot await.
    /// </summary>
    private void OnChanged() => _ = InvokeAsync(StateHasChanged);
    /// <summary>
    /// Unsubscribing keeps the view model from holding a disposed component.
    /// </summary>
    public void Dispose() => Vm.Changed -= OnChanged;
}
