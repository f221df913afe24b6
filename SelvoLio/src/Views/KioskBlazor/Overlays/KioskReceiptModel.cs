using Brimera.Objects;
using SelvoLio.Views.Kiosk;

namespace SelvoLio.Views.KioskBlazor.Overlays;

/// <summary>
/// Modèle de l'overlay de consultation du reçu : uniquement les lignes d'impression de type
/// texte (EPrintItemType.Text). La fermeture résout true.
/// </summary>
public sealed class KioskReceiptModel : KioskOverlayModel<bool>, ICancellableOverlay
{
    public KioskReceiptModel(IReadOnlyList<TextItem> lines)
    {
        List<TextItem> textLines = [];
        // Only text lines are kept; other print item types have no display in this overlay.
        textLines.AddRange(lines.Where(l => l.PrintItemType == EPrintItemType.Text));
        Lines = new System.Collections.ObjectModel.ObservableCollection<TextItem>(textLines);
        Title = KioskTranslation.Get("ReceiptOverlayTitle");
    }

    public override bool ClosesOnBackdrop => true;

    public string Title { get; }

    public IReadOnlyList<TextItem> Lines { get; }

    public override void OnBackdropTapped() => Cancel();

    /// <summary>
    /// Every way of closing resolves true; the result only signals that the receipt was viewed.
    /// </summary>
    public void Cancel() => Complete(true);
}
