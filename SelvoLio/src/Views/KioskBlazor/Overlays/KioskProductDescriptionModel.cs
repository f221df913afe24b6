/*
 * Prepares the display data of one product: translated name and description, full-size image,
 * allergen labels with icon paths, and the formatted unit price. All values are computed once in
 * the constructor. Add completes with true, and Cancel or a backdrop tap completes with false.
 */
using Brimera.ApplicationObjects;
using Brimera.Objects;
using Brimera.Objects.Services;
using SelvoLio.Views.KioskBlazor.State;
using SelvoLio.Views.KioskBlazor.Theming;

namespace SelvoLio.Views.KioskBlazor.Overlays;

/// <summary>
/// Modèle de l'overlay de description produit : visuel, titre, description promotionnelle, allergènes
/// (pastilles) et bouton d'ajout.
/// </summary>
public sealed class KioskProductDescriptionModel : KioskOverlayModel<bool>, ICancellableOverlay
{
    public KioskProductDescriptionModel(KioskBlazorSession session, Product product, int priceIndex, bool showAddButton)
    {
        string rawName = product.Name ?? string.Empty;
        // The catalog description is preferred; the plain description is used when it is blank.
        string rawDescription = string.IsNullOrWhiteSpace(product.CatalogDescription)
            ? product.Description ?? string.Empty
            : product.CatalogDescription;

        // Translations are looked up by external reference, or by the raw name when there is none.
        Name = ProductTranslationService.GetTranslatedName(product.ExternalRef ?? rawName, rawName);
        Description = ProductTranslationService.GetTranslatedCatalogDescription(product.ExternalRef ?? rawName, rawDescription);
        ImageUrl = session.Theme.ProductImageUrl(product, EKioskImageSize.Full);
        // Each allergen becomes a label with an icon path under /img/allergens.
        Allergens = Allergen.GetAllergens(product.Allergens ?? string.Empty)
            .Select(allergen => (allergen.TranslatedName, $"/img/allergens/{allergen.ImageName}"))
            .ToList();
        ShowAddButton = showAddButton;
        // The price shown is the unit price for the given price index.
        PriceText = SystemConfig.FormatAmount(product.GetUnitPrice(priceIndex));
    }

    public override bool ClosesOnBackdrop => true;

    public string Name { get; }
    public string Description { get; }
    public string ImageUrl { get; }
    public IReadOnlyList<(string Label, string Image)> Allergens { get; }
    public bool ShowAddButton { get; }
    public string PriceText { get; }

    /// <summary>Toucher hors carte : fermeture sans ajout</summary>
    public override void OnBackdropTapped() => Cancel();

    /// <summary>Le produit est ajouté à la commande (résultat true)</summary>
    public void Add() => Complete(true);

    public void Cancel() => Complete(false);
}
