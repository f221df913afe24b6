/*
 * Backs a product category admin page. Categories come from ProductCategoryService and the
 * subcategories of the selected category come from ProductSubCategoryService. Loaded creates the
 * blob image folders, loads the categories, selects the first one and fetches its subcategories.
 * Add and edit commands open form dialogs through ViewModelService, and confirmed additions are
 * put into the bound collections.
 */
using System.Collections.ObjectModel;
using SelvoLio.Views;
using Brimera.Objects;
using SelvoLio.Views.Products.Admin.ProductCategory.ProductCategoryList;
using Brimera.Objects.Services.BusinessServices;
using CommunityToolkit.Maui.Core.Extensions;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;

namespace SelvoLio.ViewModels;

public partial class ProductCategoryListViewModel : BaseBusinessPageViewModel
{
    // client services

    private readonly ProductCategoryService _ProductCategoryService;

    public ProductCategoryService ProductCategoryService => _ProductCategoryService;

    private readonly BlobDataService _BlobDataService;

    public BlobDataService BlobDataService => _BlobDataService;

    private readonly ProductSubCategoryService _ProductSubCategoryService;

    public ProductSubCategoryService ProductSubCategoryService => _ProductSubCategoryService;

    /// <summary>
    /// Starts as an empty collection, so Categories exists before Loaded runs.
    /// </summary>
    [ObservableProperty] private ObservableCollection<ProductCategory>? _Categories = [];

    /// <summary>
    /// Stays null until subcategories are first fetched for a category.
    /// </summary>
    [ObservableProperty]
    private ObservableCollection<ProductSubCategory>? _SubCategories;

    [ObservableProperty]
    private int _TotalCategory;

    [ObservableProperty]
    private int _TotalSubCategory;

    [ObservableProperty]
    private ProductCategory? _SelectedCategory;

    public ProductCategoryListViewModel(ViewModelService viewModelService,
                                        ProductCategoryService productCategoryService,
                                        ProductSubCategoryService productSubCategoryService,
                                        BlobDataService blobDataService) : base(viewModelService)
    {
        _ProductCategoryService = productCategoryService;
        _BlobDataService = blobDataService;
        _ProductSubCategoryService = productSubCategoryService;
    }

    /// <summary>
    /// The blob folders are created before any data loads, so later code can write category images
    /// into them.
    /// </summary>
    public override void Loaded()
    {
        base.Loaded();

        // Two separate folders are kept, one for the "ProductNormal" category and one for the
        // "ProductMin" category.
        string prodNormalDirPath = BlobDataService.GetBlobDataCategoryDirPath("ProductNormal");
        string prodMinDirPath = BlobDataService.GetBlobDataCategoryDirPath("ProductMin");

        if(!Directory.Exists(prodNormalDirPath))
        {
            Directory.CreateDirectory(prodNormalDirPath);
        }

        if (!Directory.Exists(prodMinDirPath))
        {
            Directory.CreateDirectory(prodMinDirPath);
        }

        RefreshProductCategories();

        // RefreshProductCategories moves "AUCUNE" to the front, so it becomes the initial
        // selection when it exists. Otherwise the first category returned by the service is
        // selected. If there are no categories, SelectedCategory is null and no subcategories are
        // fetched.
        SelectedCategory = Categories?.FirstOrDefault();

        if (SelectedCategory != null)
        {
            RefreshProductSubCategories(SelectedCategory);
        }
    }

    [RelayCommand]
    public void RefreshProductCategories()
    {
        var productCategories = _ProductCategoryService.GetProductCategories();

        Categories = productCategories.ToObservableCollection();

        // The match is an exact, case-sensitive comparison on Name.
        var noneCategory = Categories.FirstOrDefault(it => it.Name == "AUCUNE");

        if (noneCategory != null)
        {
            var currentIndex = Categories.IndexOf(noneCategory);
            if (currentIndex >= 0)
            {
                // If the loaded order is [A, B, AUCUNE], the index is 2 and Move(2, 0) gives
                // [AUCUNE, A, B].
                Categories.Move(currentIndex, 0);
            }
        }

        // The count is taken from the list the service returned, and this is the only place it is
        // set.
        TotalCategory = productCategories.Count;
    }

    [RelayCommand]
    private void RefreshProductSubCategories(ProductCategory productCategory)
    {
        // The selection is set first, so the highlighted category follows whichever category the
        // view asks to show.
        SelectedCategory = productCategory;

        var productSubCategories = _ProductSubCategoryService.GetProductSubCategories(productCategory.ProductCategoryId);

        // With no subcategories the existing collection is cleared in place rather than replaced;
        // if it was never created an empty one is created so AddSubCategory can add to it.
        if (productSubCategories.Count == 0)
        {
            SubCategories ??= [];
            SubCategories.Clear();
        }
        else
        {
            SubCategories = productSubCategories.ToObservableCollection();
        }

        // The count is set in both branches, so it is 0 when the category has no subcategories.
        TotalSubCategory = productSubCategories.Count;
    }

    [RelayCommand]
    private async Task GoBackward()
    {
        await ViewModelService.GoBackwardAsync();
    }

    [RelayCommand]
    private async Task EditCategory(ProductCategory? productCategory)
    {
        // The dialog title is the category's current name. The callback is empty, so Categories is
        // not changed here.
        await ViewModelService.ShowCategoryFormDialog(productCategory!.Name, null, productCategory, true,
        (result, value) =>
        {
        });
    }

    [RelayCommand]
    private async Task EditSubCategory(ProductSubCategory? subCategory)
    {
        await ViewModelService.ShowSubCategoryFormDialog(subCategory!.Name, null, subCategory, true,
        (result, value) =>
        {
            if (result == true && value != null)
            {
                subCategory = value;
            }
        });
    }

    [RelayCommand]
    private async Task AddCategory()
    {
        // A new, empty ProductCategory is passed for the dialog to fill in.
        await ViewModelService.ShowCategoryFormDialog(ProductCategoryListRes.NewCategoryTitle, null, new ProductCategory(), false,
        (result, value) =>
        {
            if (result == true && value != null)
            {
                // The new category goes to the end of the list, after the "AUCUNE" reordering, and
                // becomes the selection.
                Categories!.Add(value);
                SelectedCategory = value;
            }
        });
    }

    [RelayCommand]
    private async Task AddSubCategory()
    {
        await ViewModelService.ShowSubCategoryFormDialog(ProductCategoryListRes.NewSubCategoryListTitle, null, new ProductSubCategory(), false,
        (result, value) =>
        {
            // If no subcategories were ever loaded, SubCategories is null and the new subcategory
            // is not added to any list.
            if (result == true && value != null && SubCategories != null)
            {
                SubCategories.Add(value);
            }
        });
    }
}
