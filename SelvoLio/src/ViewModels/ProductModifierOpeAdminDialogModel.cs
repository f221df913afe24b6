/*
 * Lets an admin edit the product modifiers attached to one Product from inside a dialog. Loaded
 * copies the product's modifiers into the observable ProductModifiers collection, and the commands
 * work on that collection. They add entries chosen from the modifier product pages, reorder or
 * delete entries, and edit each entry's numeric limits and title through input dialogs supplied by
 * ViewModelService. Changes to which modifiers the product holds, and in what order, reach the
 * Product only when Valid writes the collection back, closes the dialog and then invokes Callback.
 */
using System.Collections.ObjectModel;
using SelvoLio.Views;
using Brimera.Objects;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Microsoft.Maui.Controls;

namespace SelvoLio.ViewModels;


public partial class ProductModifierOpeAdminDialogModel : BaseBusinessDialogViewModel
{
    [ObservableProperty]
    LayoutOptions _VerticalOptions;

    [ObservableProperty]
    private Product _Product;



    [ObservableProperty]
    private ObservableCollection<ProductModifier> _ProductModifiers = [];

    [ObservableProperty]
    private bool _OptionsVisible;

    [ObservableProperty]
    private bool _HelpVisible;

    [ObservableProperty]
    private string _Title;


    /// <summary>
    /// Assigns the backing fields directly rather than the generated properties, so no change
    /// notifications fire while the object is being built.
    /// </summary>
    public ProductModifierOpeAdminDialogModel(ViewModelService viewModelService, string title, Product product) : base(viewModelService)
    {
        _Title = title;
        _Product = product;

        _VerticalOptions = AppDialogPreferences.DialogVerticalOptions;
    }

    /// <summary>
    /// Invoked only by Valid, always with true, after the dialog has closed.
    /// </summary>
    public Action<bool, Product>? Callback { get; set; }



    public override void Loaded()
    {
        base.Loaded();

        // Builds a new collection from the product's list, replacing any earlier one, so each load
        // starts from what the Product currently holds.
        ProductModifiers = new ObservableCollection<ProductModifier>(Product.ProductModifiers);
    }


    [RelayCommand]
    void ShowOptions()
    {
        // Toggles the options panel; AddProductModifier and ReOrderProductModifier hide it again
        // after a confirmed choice.
        OptionsVisible = !OptionsVisible;
    }

    [RelayCommand]
    void ShowHelp()
    {
        HelpVisible = !HelpVisible;
    }

    [RelayCommand]
    async Task Valid()
    {
        // Takes a list snapshot of the working collection so the Product gets the final membership
        // and order.
        Product.ProductModifiers = ProductModifiers.ToList();
        
        // The dialog is closed before the caller is notified, so Callback runs once the dialog is
        // already gone.
        await ViewModelService.CloseDialogAsync();
        Callback?.Invoke(true, Product);
    }

    [RelayCommand]
    async Task AddProductModifier()
    {
        List<ProductPage> productModifiersPages = ViewModelService.ProductPageService.GetProductModifierProductPages();
        var itemNames = ViewModelService.ProductPageService.GetProductModifierProductPages().Select(it => it.Name);

        // Holds the page names already present, used both to pre-check them in the dialog and to
        // skip adding them twice.
        List<string> preselectedItems = [];

        foreach (var productModifier in ProductModifiers)
        {
            preselectedItems.Add(productModifier.PageName);
        }

        await ViewModelService.ShowMultiSelectionListDialog("Commentaires", "Choisir 1 ou plusieurs catégories de commentaire",
            itemNames, preselectedItems, false, false, maxSelectionCount: 10,
            callback: (dialogResult, selectedItems) =>
            {
                if (dialogResult == true && selectedItems != null)
                {
                    // For example, if "Sauces" exists and the user keeps it checked and adds
                    // "Cuissons", only Cuissons is appended; unchecking an existing name does not
                    // remove it, since removal goes through DeleteProductModifier.
                    foreach (var pageName in selectedItems)
                    {
                        // Matches the returned name against the page list captured before the
                        // dialog opened and takes the first page with that name.
                        var pm = productModifiersPages.Where(it => it.Name == pageName).FirstOrDefault();
                        if (pm != null && !preselectedItems.Contains(pageName))
                        {
                            // The title starts as the page name and can be changed later through
                            // SelectTitle.
                            ProductModifiers.Add(new ProductModifier()
                            {
                                Title = pm.Name,
                                PageName = pm.Name,
                                PageId = pm.ProductPageId,
                            });
                        }
                    }

                    OptionsVisible = false;
                }
            });
    }

    [RelayCommand]
    async Task ReOrderProductModifier()
    {
        var itemNames = ProductModifiers.Select(it => it.Title).ToList();

        // The current titles go in as the preselected items with an empty item list, and the order
        // of the returned selection becomes the new order.
        await ViewModelService.ShowMultiSelectionListDialog("Monter ou descendre des options", string.Empty,
            new List<string>(), itemNames, false, true, maxSelectionCount: 10,
            callback: (dialogResult, selectedItems) =>
            {
                if (dialogResult == true && selectedItems != null)
                {
                    List<ProductModifier> reorderedPMs = [];

                    foreach (var title in selectedItems)
                    {
                        // Entries are found by title, taking the first match.
                        var pm = ProductModifiers.Where(it => it.Title == title).FirstOrDefault();
                        if (pm != null)
                        {
                            // On l'ajoute dans la liste tampon
                            reorderedPMs.Add(pm);
                        }
                    }

                    // Clears and refills the existing collection instead of replacing it, so views
                    // bound to this instance see the new order.
                    ProductModifiers.Clear();

                    foreach (var pm in reorderedPMs)
                    {
                        ProductModifiers.Add(pm);
                    }

                    OptionsVisible = false;
                }
            });
    }


    [RelayCommand]
    public async Task SelectGMinSelCount(ProductModifier productModifier)
    {
        await ViewModelService.ShowNumberInputDialog("Entrer la quantité min d'option (MAX 50)", string.Empty, productModifier.GMinSelCount.ToString(), false, true, false, 
            (dialogResult, value) =>
            {
                if(dialogResult == true && value != null)
                {
                    // Values above 50 are capped, so entering 75 stores 50; nothing is done to
                    // values below 50.
                    if((int)value > 50)
                    {
                        value = 50;
                    }
                    productModifier.GMinSelCount = (int)value;
                }
            });
    }

    [RelayCommand]
    public async Task SelectGMaxSelCount(ProductModifier productModifier)
    {
        await ViewModelService.ShowNumberInputDialog("Entrer le nombre max d'option (-1 pour infini)", string.Empty, productModifier.GMaxSelCount.ToString(), false, true, false,
            (dialogResult, value) =>
            {
                if (dialogResult == true && value != null)
                {
                    // Stored as entered; the prompt tells the user that -1 means no limit.
                    productModifier.GMaxSelCount = (int)value;
                }
            });
    }

    [RelayCommand]
    public async Task SelectIncludingQty(ProductModifier productModifier)
    {
        await ViewModelService.ShowNumberInputDialog("Entrer la quantité incluse sans coût additionnel", string.Empty, productModifier.IncludingQty.ToString(), false, true, false, 
            (dialogResult, value) =>
            {
                if (dialogResult == true && value != null)
                {
                    // Like the other Select commands, a cancelled dialog or a null value leaves
                    // the field unchanged.
                    productModifier.IncludingQty = (int)value;
                }
            });
    }

    [RelayCommand]
    public async Task SelectExtraUnitPrice(ProductModifier productModifier)
    {
        await ViewModelService.ShowNumberInputDialog("Entrer le prix supplémentaire si dépasse max", string.Empty, productModifier.ExtraUnitPrice.ToString(), false, true, false, 
            (dialogResult, value) => {

                if (dialogResult == true && value != null)
                {
                    productModifier.ExtraUnitPrice = (int)value;
                }
            });
    }

    [RelayCommand]
    public async Task SelectIDefQty(ProductModifier productModifier)
    {
        await ViewModelService.ShowNumberInputDialog("Entrer la quantité par défaut des produits", string.Empty, productModifier.IDefQty.ToString(), false, true, false,
            (dialogResult, value) => {

                if (dialogResult == true && value != null)
                {
                    productModifier.IDefQty = (int)value;
                }
            });
    }

    [RelayCommand]
    public async Task SelectIMinSelCount(ProductModifier productModifier)
    {
        await ViewModelService.ShowNumberInputDialog("Entrer la quantité min de produit", string.Empty, productModifier.IMinSelCount.ToString(), false, true, false, 
            (dialogResult, value) => {

                if (dialogResult == true && value != null)
                {
                    productModifier.IMinSelCount = (int)value;
                }
            });
    }

    [RelayCommand]
    public async Task SelectIMaxSelCount(ProductModifier productModifier)
    {
        await ViewModelService.ShowNumberInputDialog("Entrer le nombre max de produit", string.Empty, productModifier.IMaxSelCount.ToString(), false, true,false,
            (dialogResult, value) => {

                if (dialogResult == true && value != null)
                {
                    productModifier.IMaxSelCount = (int)value;
                }
            });
    }

    [RelayCommand]
    public async Task SelectTitle(ProductModifier productModifier)
    {
        // Opens a text keyboard seeded with the current title instead of a number dialog; the new
        // title is what ReOrderProductModifier shows and matches on.
        await ViewModelService.ShowKeyboard("Entrer le libelle de l'option", string.Empty, productModifier.Title, 
            (dialogResult, value) => {

                if (dialogResult == true && value != null)
                {
                    productModifier.Title = value;
                }
            }, false);
    }

    [RelayCommand]
    public void DeleteProductModifier(ProductModifier productModifier)
    {
        // Removes the entry from the working collection only; the Product loses it once Valid
        // writes the collection back.
        ProductModifiers.Remove(productModifier);
    }
}
