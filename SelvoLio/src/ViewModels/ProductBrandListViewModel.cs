/*
 * Keeps a master list of brands from the brand service and shows a filtered, name-sorted copy of
 * it as ProductBrandModel wrappers in FilteredBrandList, with TotalBrand tracking how many are
 * shown. Typing a keyword, loading the page, and the add, edit and delete commands all rebuild
 * that view through RefreshBrandList. The add, edit and delete commands send their changes through
 * CallApiAsync. When a call fails, the user can retry, which runs the whole command again from its
 * first dialog. Loaded must run before the commands, because BrandList starts empty and the edit
 * command looks brands up in it.
 */
using Brimera.CarreWebComponents;
using Brimera.CarreWebComponents.Models;
using Brimera.Common;
using Brimera.Objects;
using Brimera.SuperApp;
using SelvoLio.Resources.Languages;
using SelvoLio.Views;
using SelvoLio.Views.Products.Admin.ProductBrand.ProductBrandList;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Storage;
using System.Collections.ObjectModel;
using System.ComponentModel.DataAnnotations;

namespace SelvoLio.ViewModels;

public partial class ProductBrandListViewModel : BaseBusinessPageViewModel
{
    /// <summary>
    /// This is the master list that every filter works from. Assigning a new list does not update
    /// FilteredBrandList by itself, so each assignment here is followed by a RefreshBrandList call.
    /// </summary>
    [ObservableProperty]
    public List<Brand> _BrandList = [];

    [ObservableProperty]
    private int _TotalBrand;

    /// <summary>
    /// Each change to KeywordFilter rebuilds the shown list at once. The rebuild creates new
    /// wrappers, so any brands the user had selected are unselected.
    /// </summary>
    partial void OnKeywordFilterChanged(string value)
    {
        RefreshBrandList(value);
    }

    [ObservableProperty]
    public ObservableCollection<ProductBrandModel> _FilteredBrandList = [];

    [ObservableProperty]
    private string _KeywordFilter;

    /// <summary>
    /// Sets IsSelected on the wrappers now in FilteredBrandList. Brands hidden by the keyword have
    /// no wrapper, so they are not selected.
    /// </summary>
    partial void OnIsAllSelectedChanged(bool value)
    {
        foreach (var Brand in FilteredBrandList)
        {
            Brand.IsSelected = value;
        }
    }

    [ObservableProperty]
    private bool _IsAllSelected;

    [ObservableProperty]
    private bool _OptionsVisible;

    public ProductBrandListViewModel(ViewModelService viewModelService)
        : base(viewModelService)
    {
    }

    #region overrides

    /// <summary>
    /// Loads brands from the service without awaiting anything, then shows all of them by passing a
    /// null keyword.
    /// </summary>
    public override void Loaded()
    {
        base.Loaded();
        BrandList = ViewModelService.BrandService.GetBrands();
        RefreshBrandList(null);
    }

    #endregion

    #region Commands
    [RelayCommand]
    private async Task GoBackward()
    {
        await ViewModelService.GoBackwardAsync();
    }

    [RelayCommand]
    public void RefreshBrandList(string? keyword)
    {
        // A null, empty or whitespace keyword shows every brand. Otherwise a brand matches when
        // its name or its description contains the keyword, ignoring case; && binds tighter than
        // ||. For example, "ac" matches the name "Acme" and also the description "Black".
        var brands = !string.IsNullOrWhiteSpace(keyword)
            ? BrandList.Where(brand =>
                !string.IsNullOrEmpty(brand.Name) && brand.Name.Contains(keyword, StringComparison.OrdinalIgnoreCase) ||
                !string.IsNullOrEmpty(brand.Description) && brand.Description.Contains(keyword, StringComparison.OrdinalIgnoreCase))
            : BrandList;

        // Every call builds new wrappers with IsSelected false, so a refresh always clears the
        // selection.
        var newBrandList = brands
            .OrderBy(brand => brand.Name)
            .Select(brand =>
            {
                var brandModel = new ProductBrandModel(brand);
                brandModel.Brand = brand;
                brandModel.IsSelected = false;
                return brandModel;
            })
            .ToList();

        // The same ObservableCollection is cleared and refilled rather than replaced, so bound
        // views keep their instance and get change notifications.
        FilteredBrandList.Clear();
        foreach (var item in newBrandList)
        {
            FilteredBrandList.Add(item);
        }

        // This counts only the filtered brands, not the whole of BrandList.
        TotalBrand = FilteredBrandList.Count;
    }

    /// <summary>
    /// Shows or hides the options panel. The add and delete commands hide it again once their save
    /// succeeds.
    /// </summary>
    [RelayCommand]
    private void Options()
    {
        OptionsVisible = !OptionsVisible;
    }

    [RelayCommand]
    private async Task EditBrand(ProductBrandModel brand)
    {
        // Finds the master Brand by id, because the dialog and the save use this instance and not
        // the wrapper's copy. brand.Brand is assumed to be non-null.
        var oldBrand = BrandList.Where(Brand => Brand.BrandId == brand.Brand!.BrandId).FirstOrDefault();

        if (oldBrand == null)
        {
            await ViewModelService.DisplayAlertAsync(AppRes.Error, "Brand not found", AppRes.Ok);
            return;
        }

        await ViewModelService.ShowBrandFormDialog(
            brand.Brand.Name, string.Empty, oldBrand, async (dialogResult, value) =>
            {
                if (dialogResult.GetValueOrDefault() && value != null)
                {
                    await CallApiAsync(async () =>
                    {
                        return await ViewModelService.BrandService.SaveBrandApiAsync(oldBrand);
                    }, "EditBrand", data =>
                    {
                    }, (errorMessage, error) =>
                    {
                        // Retrying runs EditBrand again from the start, so the form dialog opens
                        // again.
                        ConfirmRetry(AppRes.ConfirmRetry, errorMessage, error, false, async result =>
                        {
                            if (result.GetValueOrDefault())
                            {
                                await EditBrand(brand);
                            }
                        });
                    }, true, AppRes.Processing);

                    // This runs after the awaited API call whether or not it succeeded.
                    RefreshBrandList(null);
                }
                else
                {
                    // The dialog edits the list instance in place, so reload to drop cancelled edits.
                    BrandList = ViewModelService.BrandService.GetBrands();
                    RefreshBrandList(null);
                }
            });

    }

    [RelayCommand]
    private async Task AddBrand()
    {
        await ViewModelService.ShowEntryInputDialog(
            ProductBrandListRes.EnterBrandName, string.Empty, string.Empty, ESystemKeyboardType.Text,
            async (dialogResult, value) =>
            {
                if (dialogResult.GetValueOrDefault() && !string.IsNullOrEmpty(value))
                {
                    // The id is made here with a new Guid and the timestamp uses local time. Only
                    // the name comes from the user.
                    Brand newBrand = new()
                    {
                        BrandId = Guid.NewGuid(),
                        Name = value,
                        xModifiedDate = DateTime.Now
                    };

                    await CallApiAsync(async () =>
                    {
                        return await ViewModelService.BrandService.SaveBrandApiAsync(newBrand);
                    }, "AddBrand", async data =>
                    {
                        // The brand returned by the API goes into BrandList before EditBrand is
                        // called, because EditBrand looks it up there by id. The new brand's
                        // details form then opens right away.
                        BrandList.Add(data);
                        OptionsVisible = false;

                        var brandModel = new ProductBrandModel(data);
                        await EditBrand(brandModel);
                    }, (errorMessage, error) =>
                    {
                        ConfirmRetry(AppRes.ConfirmRetry, errorMessage, error, false, async result =>
                        {
                            if (result.GetValueOrDefault())
                            {
                                // Retrying starts again from the name entry dialog, so the user
                                // types the name again.
                                await AddBrand();
                            }
                        });
                    }, true, AppRes.Processing);

                    RefreshBrandList(null);
                }
            }, false);
    }

    [RelayCommand]
    private async Task DeleteBrand()
    {
        // The selected brands are copied into a list before the dialog opens, because the
        // refreshes after each delete clear the selection flags.
        var brandsToRemove = FilteredBrandList
            .Where(x => x.IsSelected)
            .Select(x => x.Brand)
            .ToList();

        if (brandsToRemove.Count == 0) return;

        var items = new List<ChoiceItem>
        {
            new ChoiceItem { Value = "yes", Name = AppRes.Yes },
            new ChoiceItem { Value = "no", Name = AppRes.No }
        };

        await ViewModelService.ShowChoiceDialog(
            AppRes.Confirm,
            string.Format(ProductBrandListRes.DeleteConfirm, brandsToRemove.Count),
            null,
            items,
            1,
            async (dialogResult, choice) =>
            {
                if (dialogResult.GetValueOrDefault() && choice != null)
                {
                    // Only the "yes" choice deletes; "no" closes the dialog without doing
                    // anything.
                    if (choice.Value == "yes")
                    {
                        // Each brand is deleted with its own awaited API call, one after another.
                        // Each success removes that brand from BrandList and rebuilds the view.
                        foreach (var brand in brandsToRemove)
                        {
                            await CallApiAsync(async () =>
                            {
                                return await ViewModelService.BrandService.DeleteBrandApiAsync(brand);
                            }, "DeleteBrand", data =>
                            {
                                BrandList.Remove(brand);
                                OptionsVisible = false;
                                IsAllSelected = false;

                                RefreshBrandList(null);
                            }, (errorMessage, error) =>
                            {
                                ConfirmRetry(AppRes.ConfirmRetry, errorMessage, error, false, async result =>
                                {
                                    if (result.GetValueOrDefault())
                                    {
                                        // DeleteBrand reads the selection again when it restarts,
                                        // so it works on whatever is selected at that moment.
                                        await DeleteBrand();
                                    }
                                });
                            }, true, AppRes.Processing);
                        }
                    }
                }
                else
                {
                    // The dialog was dismissed or returned no choice, so the only thing done is to
                    // log it to the console.
                    Console.WriteLine("DeleteBrand, dialogResult == false || choice == null");
                }
            });
    }
    #endregion
}
