/*
 * Turns the inherited product list into a multi-select dialog. Each ProductModel's IsSelected flag
 * holds the selection, and TotalSelected recounts it after every change. Validating collects the
 * selected products and passes them to Callback after the dialog closes.
 */
using CommunityToolkit.Maui.Core.Extensions;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;

using Brimera.Objects;
using Brimera.Objects.Services.BusinessServices;
using SelvoLio.Views;

namespace SelvoLio.ViewModels;

public partial class SelectProductDialogModel : ProductListViewModel
{
    public SelectProductDialogModel(
        ViewModelService viewModelService,
        ProductService productService,
        BlobDataService blobDataService,
        string title
    ) : base(viewModelService, productService, blobDataService)
    {
        _Title = title;
    }

    [ObservableProperty]
    private string? _Title = null!;

    /// <summary>
    /// Receives (true, selected products) on validation or (false, null) on cancel, so callers must
    /// check the flag first.
    /// </summary>
    public Action<bool?, List<Product>>? Callback { get; set; }

    [ObservableProperty]
    private decimal _TotalSelected = 0;

    [ObservableProperty]
    private bool _IsAllSelected = false;

    [ObservableProperty]
    private List<Product> _SelectedProduct = [];

    /// <summary>
    /// This overwrites every item's flag; toggling a single item afterwards does not update
    /// IsAllSelected.
    /// </summary>
    partial void OnIsAllSelectedChanged(bool value)
    {
        foreach(var item in Products)
        {
            item.IsSelected = value;
        }
        UpdateTotalSelected();
    }

    [RelayCommand]
    private void SelectProduct(ProductModel productModel)
    {
        if (productModel.IsSelected)
        {
            productModel.IsSelected = false;
        }
        else
        {
            productModel.IsSelected = true;
        }
        UpdateTotalSelected();
    }

    [RelayCommand]
    private async Task ValidProduct()
    {
        // Takes a snapshot of the underlying Product objects at validation time; later flag
        // changes do not affect it.
        SelectedProduct = Products.Where(it=>it.IsSelected).Select(it=>it.Product).ToList();
        await ViewModelService.CloseDialogAsync();
        Callback?.Invoke(true, SelectedProduct);
    }

    [RelayCommand]
    private async Task Cancel()
    {
        await ViewModelService.CloseDialogAsync();
        Callback?.Invoke(false, null!);
    }

    private void UpdateTotalSelected()
    {
        TotalSelected = Products.Where(it => it.IsSelected).Count();
    }
}
