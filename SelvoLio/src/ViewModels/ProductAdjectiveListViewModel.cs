/*
 * Lists product adjectives by category and lets the user add, rename, sort, translate and delete
 * adjectives and categories. Loaded fills AdjectiveList from the adjective service. The category
 * list and the rows for the selected category are both derived from AdjectiveList, so each change
 * edits AdjectiveList and then calls the two Refresh methods. Server calls go through
 * CallApiAsync, with a success callback that updates local state and a failure callback that
 * offers a retry by running the command again. Renaming a category also rewrites the translation
 * store and the comma-separated category fields on products.
 */
using SelvoLio.Resources.Languages;
using SelvoLio.Views;
using Brimera.Objects;
using CommunityToolkit.Maui.Core.Extensions;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using System.Collections.ObjectModel;
using Brimera.Dtos;
using Brimera.Objects.Services.BusinessServices;

namespace SelvoLio.ViewModels;

public partial class ProductAdjectiveListViewModel : BaseBusinessPageViewModel {
    /// <summary>
    /// Rows shown for the selected category, rebuilt by RefreshAdjectiveList. Each row wraps the
    /// same Adjective instance held in AdjectiveList, so edits made through a row's Adjective also
    /// change the list entry.
    /// </summary>
    [ObservableProperty]
    public ObservableCollection<ProductAdjectiveModel> _FilteredAdjectiveList = new();

    /// <summary>
    /// Holds every loaded adjective across all categories. Categories exist only as values of
    /// Adjective.Category, which is why a new category is saved together with a placeholder
    /// adjective.
    /// </summary>
    [ObservableProperty]
    public List<Brimera.Objects.Adjective> _AdjectiveList = new();
    [ObservableProperty]
    string _SelectedAdjectiveCategory;
    [ObservableProperty]
    public ObservableCollection<string> _AdjectiveCategoryList = new();

    [ObservableProperty]
    bool _IsAllSelected;
    /// <summary>
    /// Applies the check-all state to the rows currently shown. The generated setter calls this
    /// only when the value actually changes.
    /// </summary>
    partial void OnIsAllSelectedChanged(bool value) {
        foreach (var adjective in FilteredAdjectiveList) {
            adjective.IsSelected = value;
        }
    }
    
    [ObservableProperty]
    bool _OptionsVisible;

    public ProductAdjectiveListViewModel(ViewModelService viewModelService) : base(viewModelService) { }

    public override void Loaded() {
        base.Loaded();

        AdjectiveList = ViewModelService.ProductAdjectiveService.GetProductAdjectives(null);
        RefreshAdjectiveCategoryList();
        // RefreshAdjectiveCategoryList keeps the current selection only if it is among the new
        // categories. On first load the selection is then set here to the first category
        // alphabetically, or to null when there are none.
        SelectedAdjectiveCategory = AdjectiveCategoryList.FirstOrDefault();
        RefreshAdjectiveList();
    }

    [RelayCommand]
    async Task GoBackward() {
       await ViewModelService.GoBackwardAsync();
    }

    [RelayCommand]
    public void SelectCategory(string category) {
        SelectedAdjectiveCategory = category;
        // Clearing IsAllSelected unchecks the old rows and resets the check-all box before the new
        // category's rows are built, all of them unselected.
        IsAllSelected = false;
        RefreshAdjectiveList();
    }

    [RelayCommand]
    public void RefreshAdjectiveList() {
        // Keeps AdjectiveList's order and creates fresh models with IsSelected false, so any
        // refresh drops the current check marks.
        FilteredAdjectiveList = AdjectiveList.Where(adjective => adjective.Category == SelectedAdjectiveCategory)
            .Select(adjective => new ProductAdjectiveModel(adjective) { Adjective = adjective, IsSelected = false }).ToObservableCollection();
    }

    public void RefreshAdjectiveCategoryList() {
        // The selection is cleared before the collection is replaced, then restored only if the
        // saved name is among the new distinct, alphabetically ordered categories; otherwise it
        // stays null. Example: with Color and Size listed and Size selected, if Size becomes Dim
        // while the selection was not moved, Size is not found and the selection becomes null.
        var savedSelectedItem = SelectedAdjectiveCategory;
        SelectedAdjectiveCategory = null;
        AdjectiveCategoryList = AdjectiveList.Select(adjective => adjective.Category).Distinct().OrderBy(it => it).ToObservableCollection();
        SelectedAdjectiveCategory = AdjectiveCategoryList.Where(it => it == savedSelectedItem).FirstOrDefault();
    }

    [RelayCommand]
    void Options() {
        OptionsVisible = !OptionsVisible;
    }
    
    [RelayCommand]
    async Task AddAdjectiveCategory() {
        OptionsVisible = !OptionsVisible;
        await ViewModelService.ShowEntryInputDialog(ProductAdjectiveListRes.EnterCategoryName, string.Empty, string.Empty, 
            ESystemKeyboardType.Text, async (dialogResult, value) => {
            if (dialogResult == true && !string.IsNullOrEmpty(value)) {
                // A category cannot exist without an adjective, so a new category is saved as one
                // adjective with this placeholder name.
                var adjective = new Brimera.Objects.Adjective {
                    AdjectiveId = Guid.NewGuid(),
                    Category = value,
                    Name = "VALEUR 1",
                    xModifiedDate = DateTime.Now
                };
                await CallApiAsync(() => ViewModelService.ProductAdjectiveService.SaveProductAdjectiveApiAsync(adjective),
                                   "AddAdjectiveCategory",
                                   data => {
                                       AdjectiveList.Add(data);
                                       // RefreshAdjectiveCategoryList rebuilds the collection and
                                       // replaces this Add. Setting the selection first makes that
                                       // rebuild keep the new category selected, and the following
                                       // refresh then shows its single placeholder row.
                                       AdjectiveCategoryList.Add(data.Category);
                                       SelectedAdjectiveCategory = data.Category;
                                       RefreshAdjectiveCategoryList();
                                       RefreshAdjectiveList();
                                   },
                                   (errorMessage, error) => {
                                       ConfirmRetry(AppRes.ConfirmRetry, errorMessage, error, false, async result => {
                                           if (result == true) {
                                               // A retry runs the whole command again, so the name
                                               // dialog opens again rather than resending the same
                                               // adjective.
                                               await AddAdjectiveCategory();
                                           }
                                       });
                                   },
                                   isBusy: true, AppRes.Processing);
            }
        }, false);
    }

    [RelayCommand]
    async Task AddAdjective() {
        await ViewModelService.ShowEntryInputDialog(ProductAdjectiveListRes.EnterAdjectiveName, string.Empty, string.Empty,
            ESystemKeyboardType.Text, async (dialogResult, value) => {
                if (dialogResult == true && !string.IsNullOrEmpty(value)) {
                   var adjective = new Brimera.Objects.Adjective {
                       AdjectiveId = Guid.NewGuid(),
                       Category = SelectedAdjectiveCategory,
                       Name = value,
                       xModifiedDate = DateTime.Now
                   };
                   await CallApiAsync(() => ViewModelService.ProductAdjectiveService.SaveProductAdjectiveApiAsync(adjective),
                                      "AddAdjective",
                                      data => {
                                          AdjectiveList.Add(data);
                                          RefreshAdjectiveList();
                                      },
                                      (errorMessage, error) => {
                                          ConfirmRetry(AppRes.ConfirmRetry, errorMessage, error, false, async result => {
                                              if (result == true) {
                                                  await AddAdjective();
                                              }
                                          });
                                      },
                                      isBusy: true, AppRes.Processing);
                }
            }, false);
    }

    [RelayCommand]
    async Task DeleteAdjective() {
        // Only checked rows of the current category are deleted, and nothing happens when none is
        // checked.
        var adjectivesToRemove = FilteredAdjectiveList.Where(x => x.IsSelected).Select(x => x.Adjective).ToList();
        if (adjectivesToRemove.Count == 0) {
            return;
        }

        var choices = new List<ChoiceItem>() {
            new() { Value = "yes", Name = AppRes.Yes },
            new() { Value = "no", Name = AppRes.No }
        };
        await ViewModelService.ShowChoiceDialog(AppRes.Confirm, string.Format(ProductAdjectiveListRes.DeleteConfirm, 
            adjectivesToRemove.Count), null, choices, 1, async (dialogResult, choice) => {
            if (dialogResult == true && choice != null) {
                if (choice.Value == "yes") {
                    // Each adjective is deleted with its own awaited call. The success callback
                    // removes only that adjective from AdjectiveList and rebuilds the rows, so the
                    // rows are rebuilt after each delete and lose their check marks.
                    foreach (var adj in adjectivesToRemove) {
                        await CallApiAsync(() => ViewModelService.ProductAdjectiveService.DeleteProductAdjectiveApiAsync(adj), "DeleteAdjective", 
                            (data) => {
                            AdjectiveList.Remove(adj);
                            IsAllSelected = false;
                                RefreshAdjectiveList();
                            }, (errorMessage, error) => {
                                ConfirmRetry(AppRes.ConfirmRetry, errorMessage, error, false, async (result) => {
                                if (result == true) {
                                    // A retry selects again the values not yet deleted, then
                                    // restarts the command, which reads the selection from the
                                    // refreshed list, where already deleted values are gone.
                                    foreach (var row in FilteredAdjectiveList) {
                                        row.IsSelected = adjectivesToRemove.Contains(row.Adjective);
                                    }
                                    await DeleteAdjective();
                                }
                            });
                        }, isBusy: true, AppRes.Processing);
                    }
                }
            }
            else {
                Console.WriteLine("DeleteSupplier, dialogResult == false || choice == null");
            }
        });
    }

    [RelayCommand]
    async Task OpenTraductions() {
        // All rows of the selected category, not only the checked ones, go to the translation
        // dialog. An empty category opens nothing, and the dialog's result is ignored.
        var adjectives = FilteredAdjectiveList.Select(m => m.Adjective).ToList();
        if (adjectives.Count == 0) return;

        await ViewModelService.ShowAdjectiveTraductionDialog(adjectives, (_, _) => { });
    }

    [RelayCommand]
    public void SortAdjective() {
        // Reorders the master list by name. Because RefreshAdjectiveList keeps AdjectiveList's
        // order, the rows follow it, and later additions are appended at the end until the list is
        // sorted again.
        AdjectiveList = AdjectiveList.OrderBy(a => a.Name).ToList();
        RefreshAdjectiveList();
    }

    [RelayCommand]
    async Task EditCategoryName() {
       // oldName is captured before the dialog because SelectedAdjectiveCategory is overwritten
       // with the new name below. That overwrite also lets the final RefreshAdjectiveCategoryList
       // keep the renamed category selected.
       var oldName = SelectedAdjectiveCategory;
       await ViewModelService.ShowEntryInputDialog(SelectedAdjectiveCategory, ProductAdjectiveListRes.EnterCategoryName,
            SelectedAdjectiveCategory ?? string.Empty, ESystemKeyboardType.Text, async (dialogResult, value) => {
            if (dialogResult == true && !string.IsNullOrEmpty(value)) {
                // Busy state is set by hand because the per-adjective saves below pass false for
                // busy, so the indicator stays on across the whole sequence of calls.
                IsBusy = true;
                BusyMessage = AppRes.Processing;
                SelectedAdjectiveCategory = value;
               var adjectives = AdjectiveList
                    .Where(a => a.Category == oldName).ToList();
               foreach (var adjective in adjectives) {
                   // Each adjective is renamed in place before its save, so AdjectiveList carries
                   // the new name whatever the call returns; the success callback does nothing
                   // more.
                   adjective.Category = value;
                   await CallApiAsync(() => ViewModelService.ProductAdjectiveService.SaveProductAdjectiveApiAsync(adjective),
                       "EditCategoryName",
                       data => {},
                       (errorMessage, error) => {
                           ConfirmRetry(AppRes.ConfirmRetry, errorMessage, error, false, async result => {
                               if (result == true) {
                                   await EditCategoryName();
                               }
                           });
                       }, false, AppRes.Processing);
               }

               // The translation store and the products are renamed only when a category was
               // selected. Both run after every adjective save has been attempted.
               if (oldName != null) {
                    await RenameCategoryInStoreAsync(oldName, value);
               }
               if (oldName != null) {
                   await RenameAdjectiveCategoryOnProductsAsync(oldName, value);
               }
                
                IsBusy = false;
                RefreshAdjectiveCategoryList();
                RefreshAdjectiveList();
            }
        }, false);
    }

    [RelayCommand]
    async Task EditAdjective(ProductAdjectiveModel adjective) {
       await ViewModelService.ShowEntryInputDialog(adjective.Adjective.Name, ProductAdjectiveListRes.EnterAdjectiveName, 
           adjective.Adjective.Name, ESystemKeyboardType.Text, async (dialogResult, value) => {
               if (dialogResult == true && !string.IsNullOrEmpty(value)) {
                   // Name is changed in place on the shared instance before saving, so rows
                   // rebuilt after the save read the new name from AdjectiveList.
                   adjective.Adjective.Name = value;
                   await SaveAdjective(adjective);
               }
           }, false);
    }

    async Task SaveAdjective(ProductAdjectiveModel adjective) {
        await CallApiAsync(() => ViewModelService.ProductAdjectiveService.SaveProductAdjectiveApiAsync(adjective.Adjective),
            "SaveAdjective",
            data => {
                // The model's Adjective is replaced by the server's copy, but AdjectiveList keeps
                // the original instance. The rebuild reads AdjectiveList, whose entry already
                // carries the new name.
                adjective.Adjective = data;
                RefreshAdjectiveList();
            },
            (errorMessage, error) => {
                ConfirmRetry(AppRes.ConfirmRetry, errorMessage, error, false, async result => {
                    if (result == true) {
                        // A retry resends the same model without reopening the name dialog.
                        await SaveAdjective(adjective);
                    }
                });
            },
            isBusy: true, AppRes.Processing);
    }

    async Task RenameAdjectiveCategoryOnProductsAsync(string oldName, string newName) {
        var affectedProducts = new List<Product>();
        // A product has three category fields, each a comma-separated list of names. The product
        // is collected when any of the three names oldName.
        foreach (var product in ViewModelService.ProductService.GetProducts(new ProductFilters())) {
            if (ContainsCategoryName(product.AdjectiveCategory, oldName) ||
                ContainsCategoryName(product.AdjectiveCategory2, oldName) ||
                ContainsCategoryName(product.AdjectiveCategory3, oldName)) {
                affectedProducts.Add(product);
            }
        }
        foreach (var product in affectedProducts) {
            // All three fields are rewritten, even if only one holds the old name, which also
            // normalizes their separators. Saves run one product at a time, with the busy
            // indicator left to the caller.
            product.AdjectiveCategory = ReplaceCategoryName(product.AdjectiveCategory, oldName, newName);
            product.AdjectiveCategory2 = ReplaceCategoryName(product.AdjectiveCategory2, oldName, newName);
            product.AdjectiveCategory3 = ReplaceCategoryName(product.AdjectiveCategory3, oldName, newName);
            await CallApiAsync(() => ViewModelService.ProductService.SaveProductApiAsync(product),
                "RenameAdjectiveCategoryOnProductsAsync",
                data => { },
                (errorMessage, error) => {
                    ConfirmRetry(AppRes.ConfirmRetry, errorMessage, error, false, async result => {
                        if (result == true) {
                            await RenameAdjectiveCategoryOnProductsAsync(oldName, newName);
                        }
                    });
                },
                isBusy: false, AppRes.Processing);
        }
    }

    /// <summary>
    /// Matches whole names after trimming, ignoring case: "Color, size" contains "Size" but "Sizes"
    /// does not. An empty field or an empty name never matches.
    /// </summary>
    static bool ContainsCategoryName(string? field, string name) {
        if (string.IsNullOrEmpty(field) || string.IsNullOrEmpty(name)) return false;
        return field.Split(',').Select(s => s.Trim())
            .Contains(name, StringComparer.OrdinalIgnoreCase);
    }

    /// <summary>
    /// Example: "Color,size ,Material" with oldName "Size" and newName "Dim" gives "Color, Dim,
    /// Material". A null or empty field is returned unchanged, and a field without the name is
    /// still rejoined with ", ".
    /// </summary>
    static string? ReplaceCategoryName(string? field, string oldName, string newName) {
        if (string.IsNullOrEmpty(field)) return field;
        var parts = field.Split(',').Select(s => s.Trim());
        return string.Join(", ", parts.Select(p =>
            string.Equals(p, oldName, StringComparison.OrdinalIgnoreCase) ? newName : p));
    }

    async Task RenameCategoryInStoreAsync(string oldName, string newName) {
        // The store loader blocks on GetBlobDataApiAsync, so the whole lookup runs on a
        // thread-pool thread through Task.Run instead of blocking the caller. A failed load makes
        // the loader return null.
        var store = await Task.Run(() => AdjectiveTraductionService.GetCachedStore(code => {
            var loadResult = ViewModelService.BlobDataService.GetBlobDataApiAsync(code).GetAwaiter().GetResult();
            if (!loadResult.IsSuccess)
                return null;
            return loadResult.Data;
        }));
        store.RenameCategory(oldName, newName);
        // After the rename, the new category's entry under the "FR" key is set to the new name
        // itself.
        store.GetOrCreateCategory(newName)["FR"] = newName;

        var blobData = AdjectiveTraductionService.ToBlobData(store);
        var saveResult = await ViewModelService.BlobDataService.SaveBlobDataApiAsync(blobData, false);
        // UpdateCache receives the renamed store only after the server accepts the save; a failed
        // save calls InvalidateCache instead.
        if (saveResult.IsSuccess)
            AdjectiveTraductionService.UpdateCache(store);
        else
            AdjectiveTraductionService.InvalidateCache();
    }

}
