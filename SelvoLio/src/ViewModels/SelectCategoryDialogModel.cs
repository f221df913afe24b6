/*
 * Lets the user pick a product category and, within it, a subcategory, then reports the choice
 * through Callback. Loaded fills the category list and picks an initial category. Each category
 * change reloads that category's subcategories and selects the first one. Loaded applies the
 * initial subcategory name only after this reload. Valid and Cancel close the dialog first and
 * then invoke Callback.
 */
using System.Collections.ObjectModel;

using CommunityToolkit.Maui.Core.Extensions;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;

using Brimera.Objects;
using Brimera.Objects.Services.BusinessServices;

using SelvoLio.Views;

namespace SelvoLio.ViewModels;

public partial class SelectCategoryDialogModel : BaseBusinessPageViewModel
{
    /// <summary>
    /// Supplies the full category list read once in Loaded.
    /// </summary>
    private ProductCategoryService ProductCategoryService { get => _ProductCategoryService; }
    private readonly ProductCategoryService _ProductCategoryService;

    /// <summary>
    /// Queried by category id each time SelectedCategory changes, to rebuild SubCategoryList.
    /// </summary>
    private ProductSubCategoryService ProductSubCategoryService { get => _ProductSubCategoryService; }
    private readonly ProductSubCategoryService _ProductSubCategoryService;

    public SelectCategoryDialogModel(
        ViewModelService viewModelService,

        ProductCategoryService productCategoryService,
        ProductSubCategoryService productSubCategoryService,

        string title,
        string? categoryNameInitialValue, 
        string? subCategoryNameInitialValue, 
        bool isSubCategoryRequired
        ) : base(viewModelService) 
    {
        _ProductCategoryService = productCategoryService;
        _ProductSubCategoryService = productSubCategoryService;

        // The initial names are only stored here; Loaded matches them against the loaded lists.
        _Title = title;
        _CategoryNameInitialValue = categoryNameInitialValue;
        _SubCategoryNameInitialValue = subCategoryNameInitialValue;
        _IsSubCategoryRequired = isSubCategoryRequired;
    }

    [ObservableProperty]
    private string? _Title = null!;

    [ObservableProperty]
    private string? _CategoryNameInitialValue = null;

    [ObservableProperty]
    private string? _SubCategoryNameInitialValue = null;

    /// <summary>
    /// When true, Valid keeps the dialog open until a subcategory is selected.
    /// </summary>
    [ObservableProperty]
    private bool _IsSubCategoryRequired = false;

    [ObservableProperty]
    private int _TotalCategory = 0;

    [ObservableProperty]
    private int _TotalSubCategory = 0;

    [ObservableProperty]
    private ProductCategory? _SelectedCategory = null;

    [ObservableProperty]
    private ProductSubCategory? _SelectedSubCategory = null;

    [ObservableProperty]
    private ObservableCollection<ProductCategory> _CategoryList = [];

    [ObservableProperty]
    private ObservableCollection<ProductSubCategory> _SubCategoryList = [];

    /// <summary>
    /// Runs from the generated SelectedCategory setter when the value changes. Clearing the list
    /// and selection first keeps subcategories of the previous category from lingering. Example:
    /// subcategories "Vis" and "Clou" load as Clou, Vis, so Clou is selected and TotalSubCategory
    /// is 2. A category with none leaves SelectedSubCategory null.
    /// </summary>
    partial void OnSelectedCategoryChanged(ProductCategory? value)
    {
        try
        {
            SubCategoryList.Clear();
            SelectedSubCategory = null;

            if (SelectedCategory != null)
            {
                if (ProductSubCategoryService.GetProductSubCategories(SelectedCategory.ProductCategoryId).OrderBy(it => it.Name) is { } list)
                {
                    foreach(var item in list)
                    {
                        SubCategoryList.Add(item);
                    }
                }
            }

            SelectedSubCategory = SubCategoryList.FirstOrDefault();
            TotalSubCategory = SubCategoryList.Count;
        }
        catch (Exception e)
        {
            // Service errors are shown as popup text instead of escaping the property setter.
            ViewModelService.ShowPopupAsync(e.ToString());
        }
    }

    /// <summary>
    /// Receives (false, null, null) on cancel or (true, category, subcategory) on validation, after
    /// the dialog has closed.
    /// </summary>
    public Action<bool?, ProductCategory?, ProductSubCategory?>? Callback { get; set; }

    public override void Loaded()
    {
        base.Loaded();

        CategoryList = ProductCategoryService.GetProductCategories().ToObservableCollection();
        // "AUCUNE", if present, is moved to the top so it is listed first and becomes the default
        // when no initial name matches.
        if (CategoryList.FirstOrDefault(it=>it.Name == "AUCUNE") is { } emptyCategory ){
            var index = CategoryList.IndexOf(emptyCategory);
            if(index >= 0)
            {
                CategoryList.Move(index, 0);
            }
        }

        // The name match is exact and case-sensitive; an unmatched or null name falls through to
        // the first category.
        if (CategoryNameInitialValue != null)
        {
            if (CategoryList.Where(it => it.Name == CategoryNameInitialValue).FirstOrDefault() is { } category)
            {
                SelectedCategory = category;
            }
        }
        if (SelectedCategory == null && CategoryList.Count > 0)
        {
            SelectedCategory = CategoryList.FirstOrDefault();
        }

        // This must run after the category is selected, because that selection rebuilds
        // SubCategoryList and resets SelectedSubCategory. Only subcategories of the chosen
        // category can match; otherwise the first one stays selected.
        if (SubCategoryNameInitialValue != null)
        {
            if (SubCategoryList.Where(it => it.Name == SubCategoryNameInitialValue).OrderBy(it => it.Name).FirstOrDefault() is { } subCategory)
            {
                SelectedSubCategory = subCategory;
            }
        }

        TotalCategory = CategoryList.Count();
    }

    [RelayCommand]
    private async Task Cancel()
    {
        await ViewModelService.CloseDialogAsync();
        Callback?.Invoke(false, null, null);
    }

    [RelayCommand]
    private async Task Valid()
    {
        // Without the requirement, the callback may receive a null subcategory, or a null category
        // if the category list was empty.
        if (IsSubCategoryRequired)
        {
            if (SelectedSubCategory == null)
            {
                ViewModelService.ShowPopupAsync(Views.Products.Selection.SelectCategory.SelectCategoryRes.NeedSubCategory);
                return;
            }
            else
            {
                await ViewModelService.CloseDialogAsync();
                Callback?.Invoke(true, SelectedCategory, SelectedSubCategory);
            }
        }
        else
        {
            await ViewModelService.CloseDialogAsync();
            Callback?.Invoke(true, SelectedCategory, SelectedSubCategory);
        }
    }

}
