/*
 * Backs a kiosk overlay that shows one product's translated name, image, unit price, description
 * and parsed allergens, then reports the customer's choice through a callback. The constructor
 * stores its inputs and calls RefreshUI, which fills every displayed property from Product and
 * PriceIndex. ConfigProduct opens a product form dialog and, when it returns true, swaps in the
 * edited product and refreshes again. Close and AddToCart hand false and true to the same
 * callback, leaving the caller to act on them.
 */
namespace SelvoLio.ViewModels;

using Brimera.Objects;
using Brimera.Objects.Kiosk;
using Brimera.Objects.Services.BusinessServices;
using Brimera.Objects.UIConfig;
using SelvoLio.Models;
using SelvoLio.Views;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using System;
using System.Collections.ObjectModel;
using System.Threading.Tasks;

/// <summary>
/// ViewModel pour la page de détail produit en mode kiosque.
/// Affiche le nom, l'image, le prix, la description et les allergènes du produit.
/// Fournit une commande pour ajouter au panier et une commande pour fermer.
/// </summary>
public partial class KioskProductDescriptionOverlayViewModel : ObservableObject
{
    private readonly ViewModelService _ViewModelService;
    /// <summary>
    /// Receives true for add to cart and false for close; it is invoked without a null check, so it
    /// must be supplied.
    /// </summary>
    private readonly Action<bool> _Callback;

    [ObservableProperty] private KioskContext _KioskContext;

    [ObservableProperty] private ColorPalette _ColorPalette = ColorPalette.DefaultPalette;

    [ObservableProperty] private KioskAppearanceConfig _KioskAppearanceConfig;

    /// <summary>
    /// Contexte de lancement kiosque.
    /// </summary>
    public Brimera.Objects.Kiosk.KioskLaunchContext KioskLaunchContext => Brimera.Objects.Kiosk.KioskLaunchContext.Instance;

    [ObservableProperty] private bool _IsVisible = false;

    [ObservableProperty] private string _ProductName = string.Empty;

    [ObservableProperty] private string _ProductImage = string.Empty;

    [ObservableProperty] private decimal _Price = 0;

    [ObservableProperty] private string _Description = string.Empty;

    [ObservableProperty] private string _Allergens = string.Empty;

    [ObservableProperty] private string _AdditionalInfo = string.Empty;

    [ObservableProperty] private ObservableCollection<Brimera.Objects.Allergen> _AllergensList = new();

    [ObservableProperty] private bool _HasDescription = false;

    [ObservableProperty] private bool _HasAllergens = false;

    [ObservableProperty] private bool _HasAdditionalInfo = false;

    [ObservableProperty] private Product _Product;
    [ObservableProperty] private int _PriceIndex;
    [ObservableProperty] private bool _ShowAddButton = true;

    [ObservableProperty] private string _BtnAddWithPrice = string.Empty;

    public KioskProductDescriptionOverlayViewModel(
        ViewModelService viewModelService,
        KioskContext kioskContext,
        KioskAppearanceConfig kioskAppearanceConfig,
        Product product,
        int priceIndex,
        Action<bool> callback,
        ColorPalette colorPalette = null)
    {
        _ViewModelService = viewModelService;
        KioskContext = kioskContext;
        KioskAppearanceConfig = kioskAppearanceConfig;
        Product = product;
        PriceIndex = priceIndex;
        _Callback = callback;


        // A null palette argument falls back to the same default the field initializer uses.
        ColorPalette = colorPalette ?? ColorPalette.DefaultPalette;
        RefreshUI();
    }


    /// <summary>
    /// Rewrites every displayed property from the current Product, so it can run again after an
    /// edit; with a null Product it returns early and the earlier values stay.
    /// </summary>
    private void RefreshUI()
    {
        if (Product == null)
            return;

        // Ensure the cache store is initialized BEFORE querying the service.
        try
        {
            // The loader blocks on the asynchronous blob call and turns an unsuccessful result
            // into null for that code.
            ProductTraductionService.GetCachedStore((code) =>
            {
                var result = _ViewModelService.BlobDataService.GetBlobDataApiAsync(code).GetAwaiter().GetResult();
                return result.IsSuccess ? result.Data : null;
            });
        }
        catch
        {
            // Non-blocking: failures while initializing the store are ignored.
        }

        // Nom traduit si ExternalRef disponible
        string rawName = Product.Name ?? string.Empty;
        // ExternalRef is the translation key when present, otherwise the raw name, and the raw
        // name is also the fallback text.
        ProductName = ProductTraductionService.GetTranslatedName(Product.ExternalRef ?? rawName, rawName);

        ProductImage = Product.GetImageName(Product);
        // PriceIndex picks which of the product's prices is shown, and that price also feeds the
        // add button label.
        Price = Product.GetUnitPrice(PriceIndex);

        // Description catalogue traduite si disponible
        string rawDesc = string.IsNullOrWhiteSpace(Product.CatalogDescription)
            ? Product.Description ?? string.Empty
            : Product.CatalogDescription;

        // The lookup key follows the same ExternalRef-then-Name order as the name, with an empty
        // key when both are null.
        Description = ProductTraductionService.GetTranslatedCatalogDescription(
            Product.ExternalRef ?? Product.Name ?? string.Empty,
            rawDesc);
        // Le champ Allergens du Product contient la liste brute
        Allergens = Product.Allergens ?? string.Empty;
        AdditionalInfo = string.Empty;

        // Construction de la liste des allergènes à partir de la liste brute.
        var allergenList = Allergen.GetAllergens(Product.Allergens ?? string.Empty);
        // Clearing and refilling keeps the same collection instance, so bound views update through
        // collection change events.
        AllergensList.Clear();
        foreach (var a in allergenList)
        {
            AllergensList.Add(a);
        }

        HasDescription = !string.IsNullOrWhiteSpace(Description);
        // This tests the raw string, not the parsed list, so a non-blank string that yields no
        // allergens still sets the flag.
        HasAllergens = !string.IsNullOrWhiteSpace(Allergens);
        HasAdditionalInfo = !string.IsNullOrWhiteSpace(AdditionalInfo);

        this.ShowAddButton = true;
        // With button text "Ajouter" and a price of 4.5 under a French culture, the label reads
        // "Ajouter (+4,50 €)"; only a null config is guarded.
        BtnAddWithPrice = $"{KioskAppearanceConfig?.ProductDescription.AddButton.Text.Text} (+{Price:C})";
    }

    [RelayCommand]
    private void Close()
    {
        _Callback.Invoke(false);
    }

    [RelayCommand]
    private async Task ConfigProduct()
    {
        if (Product == null)
        {
            return;
        }

        // The edited product replaces the current one only when dialogResult is true; false or
        // null leaves it unchanged, and the refresh keeps the same PriceIndex.
        await _ViewModelService.ShowProductFormDialog(
            Product.Name,
            Product,
            (dialogResult, product) =>
            {
                if (dialogResult == true)
                {
                    this.Product = product;
                    RefreshUI();
                }
            });
    }

    [RelayCommand]
    private void AddToCart()
    {
        // Uses the same callback as Close, with true marking the add.
        _Callback.Invoke(true);
    }
}
