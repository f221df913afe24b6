/*
 * Provides a product picker dialog on top of the shared product list, in single-selection mode or
 * toggle-based multi-selection mode. Chosen product ids are kept in a set apart from the list
 * items, so `ApplyProducts` can mark them again whenever the list is refilled. `Loaded` applies
 * any preselected products after a short delay on the main thread. `ValidProduct` and `Cancel`
 * both close the dialog first and then report the outcome through `Callback`.
 */
using System;
using System.Collections.Generic;
using System.CodeDom.Compiler;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Threading.Tasks;
using Brimera.ApplicationObjects;
using Brimera.Objects;
using Brimera.Objects.Services.BusinessServices;
using SelvoLio.Views;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Microsoft.Maui.ApplicationModel;

namespace SelvoLio.ViewModels;

public partial class EntryProductDialogModel : ProductListViewModel
{
    [ObservableProperty]
    private decimal _TotalSelected;

    /// <summary>
    /// Chosen once in the constructor; it decides whether `SelectProduct` toggles items freely or
    /// keeps a single selection, and whether `ValidProduct` reads the flags or `SelectedProduct`.
    /// </summary>
    private bool _AllowMultipleSelection = false;
    public bool AllowMultipleSelection
    {
        get => _AllowMultipleSelection;
        set => SetProperty(ref _AllowMultipleSelection, value);
    }

    /// <summary>
    /// Receives true and the chosen products on validation, or false and null on cancel; it runs
    /// only after the dialog has been closed.
    /// </summary>
    public Action<bool?, List<Product>> Callback { get; set; }
    [ObservableProperty]
    [NotNull]
    private string _Title = string.Empty;

    [ObservableProperty]
    private Product? _SelectedProduct = null;

    private Product[] _PreselectedProducts = Array.Empty<Product>();
    /// <summary>
    /// Holds product ids rather than `ProductModel` items, so a selection still applies to new item
    /// instances after the list is reloaded.
    /// </summary>
    private readonly HashSet<Guid> _SelectedProductIds = new();
    public Product[] PreselectedProducts
    {
        get => _PreselectedProducts;
        set => SetProperty(ref _PreselectedProducts, value);
    }

    public EntryProductDialogModel(ViewModelService viewModelService,
        ProductService productService,
        BlobDataService blobDataService,
        string title, bool allowMultipleSelection = false, Product[]? preselectedProducts = null)
        : base(viewModelService, productService, blobDataService)
    {
        _Title = title;
        _AllowMultipleSelection = allowMultipleSelection;
        _PreselectedProducts = preselectedProducts ?? Array.Empty<Product>();
    }

    public override void Loaded()
    {
        base.Loaded();
        
        // Runs without being awaited and waits 800 ms before applying preselections; the work is
        // sent back to the main thread because it changes bound item state. Ids are still recorded
        // even if the list is empty at that moment.
        _ = Task.Run(async () =>
        {
            await Task.Delay(800);
            MainThread.BeginInvokeOnMainThread(() =>
            {
                InitializePreselectedProducts();
            });
        });
    }
    
    protected override void ApplyProducts(List<ProductModel> models)
    {
        base.ApplyProducts(models);
        
        // Only sets flags to true; an item whose id is not in the set keeps whatever `IsSelected`
        // value it already has.
        foreach (var productModel in Products)
        {
            if (_SelectedProductIds.Contains(productModel.Product.ProductId))
            {
                productModel.IsSelected = true;
            }
        }
    }

    private void InitializePreselectedProducts()
    {
        if (PreselectedProducts == null || PreselectedProducts.Length == 0) return;
        
        foreach (var preselectedProduct in PreselectedProducts)
        {
            // The id is added before the lookup, so a product missing from the current list is
            // still marked by a later `ApplyProducts`.
            _SelectedProductIds.Add(preselectedProduct.ProductId);
            var productModel = Products.FirstOrDefault(p => p.Product.ProductId == preselectedProduct.ProductId);
            if (productModel != null)
            {
                productModel.IsSelected = true;
                // In single mode with several preselected products, every match stays flagged, but
                // the last one found becomes `SelectedProduct`.
                if (!AllowMultipleSelection)
                {
                    SelectedProduct = productModel.Product;
                }
            }
        }
    }

    [RelayCommand]
    private void SelectProduct(ProductModel productModel)
    {
        if (AllowMultipleSelection)
        {
            productModel.IsSelected = !productModel.IsSelected;
            
            if (productModel.IsSelected)
            {
                _SelectedProductIds.Add(productModel.Product.ProductId);
            }
            else
            {
                _SelectedProductIds.Remove(productModel.Product.ProductId);
            }
        }
        else
        {
            // Three cases. With exactly one other item selected, the tapped item replaces it. With
            // the tapped item as the only selection, it is deselected and `SelectedProduct` is
            // cleared. With no selection, or several left over from preselection, the tapped item
            // is added and the others stay flagged.
            var currentlySelected = Products.Where(it => it.IsSelected).ToList();
            if (currentlySelected.Count == 1 && !productModel.IsSelected)
            {
                currentlySelected[0].IsSelected = false;
                _SelectedProductIds.Remove(currentlySelected[0].Product.ProductId);
                
                productModel.IsSelected = true;
                _SelectedProductIds.Add(productModel.Product.ProductId);
                SelectedProduct = productModel.Product;
            }
            else if (currentlySelected.Count == 1 && productModel.IsSelected)
            {
                currentlySelected[0].IsSelected = true;
                productModel.IsSelected = false;
                _SelectedProductIds.Remove(productModel.Product.ProductId);
                SelectedProduct = null;
            }
            else
            {
                productModel.IsSelected = true;
                _SelectedProductIds.Add(productModel.Product.ProductId);
                SelectedProduct = productModel.Product;
            }
        }
    }

    [RelayCommand]
    private async Task ValidProduct()
    {
        if (AllowMultipleSelection)
        {
            // Reads the `IsSelected` flags on the current list rather than the id set, so only
            // products that are loaded are returned.
            var selectedProducts = Products.Where(it => it.IsSelected).Select(it => it.Product).ToList();
            if (selectedProducts.Count > 0)
            {
                await ViewModelService.CloseDialogAsync();
                Callback?.Invoke(true, selectedProducts);
            }
            else
            {
                await ViewModelService.DisplayInformationAsync("Veuillez choisir au moins un produit avant de valider");
            }
        }
        else
        {
            if (SelectedProduct != null)
            {
                await ViewModelService.CloseDialogAsync();
                Callback?.Invoke(true, [SelectedProduct]);
            }
            else
            {
                await ViewModelService.DisplayInformationAsync("Veuillez choisir un produit avant de valider");
            }
        }
    }

    [RelayCommand]
    private async Task Cancel()
    {
        await ViewModelService.CloseDialogAsync();
        Callback?.Invoke(false, null);
    }
}
