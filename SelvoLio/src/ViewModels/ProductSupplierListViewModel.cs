using SelvoLio.Services;
using SelvoLio.Resources.Languages;
using SelvoLio.Views.Products.Admin.ProductSupplier.ProductSupplierList;
using SelvoLio.Views;
using Brimera.Objects;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
#if WINDOWS
using WinRT;
#endif
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;

namespace SelvoLio.ViewModels;

/// <summary>
/// Supplier List Page logic.
/// </summary>
#if WINDOWS
[GeneratedBindableCustomProperty]
#endif
#pragma warning disable CA1001 // Types that own disposable fields should be disposable
public partial class ProductSupplierListViewModel : BaseBusinessPageViewModel
#pragma warning restore CA1001 // Types that own disposable fields should be disposable
{
    [ObservableProperty]
    public List<Supplier> _SupplierList = new List<Supplier>();

    [ObservableProperty]
    private ProductSupplierModel? _SelectedSupplier;

    [ObservableProperty]
    private int _TotalSupplier;

    [ObservableProperty]
    private string? _KeywordFilter;

    [ObservableProperty]
    public ObservableCollection<ProductSupplierModel> _FilteredSupplierList = new ObservableCollection<ProductSupplierModel>();

    [ObservableProperty]
    private bool _IsAllSelected = false;

    [ObservableProperty]
    private bool _OptionsVisible;

    public ProductSupplierListViewModel(ViewModelService viewModelService) : base(viewModelService)
    {
    }

    public override void Loaded()
    {
        base.Loaded();
        // Loads the full list with empty filters. Keyword filtering is then done here in memory.
        SupplierList = this.ViewModelService.SupplierService.GetSuppliers(new SupplierFilters());
        RefreshSupplierList(null);
    }

    [RelayCommand]
    async Task GoBackward()
    {
        await this.ViewModelService.GoBackwardAsync();
    }

    [RelayCommand]
    public void RefreshSupplierList(string? keyword)
    {
        ProductSupplierModel? savedSelectedItem = SelectedSupplier;
        IEnumerable<Supplier> items;
        // A null, empty or whitespace keyword shows every supplier. Otherwise a supplier matches
        // if the keyword appears, ignoring case, in any non-empty field listed here.
        if (!string.IsNullOrWhiteSpace(keyword))
        {
            items = this.SupplierList.Where(supplier =>
                (!string.IsNullOrEmpty(supplier.Name) && supplier.Name.Contains(keyword, StringComparison.OrdinalIgnoreCase)) ||
                (!string.IsNullOrEmpty(supplier.ContactName) && supplier.ContactName.Contains(keyword, StringComparison.OrdinalIgnoreCase)) ||
                (!string.IsNullOrEmpty(supplier.Email) && supplier.Email.Contains(keyword, StringComparison.OrdinalIgnoreCase)) ||
                (!string.IsNullOrEmpty(supplier.AccountingCode) && supplier.AccountingCode.Contains(keyword, StringComparison.OrdinalIgnoreCase)) ||
                (!string.IsNullOrEmpty(supplier.Phone) && supplier.Phone.Contains(keyword, StringComparison.OrdinalIgnoreCase)) ||
                (!string.IsNullOrEmpty(supplier.Mobile) && supplier.Mobile.Contains(keyword, StringComparison.OrdinalIgnoreCase)) ||
                (!string.IsNullOrEmpty(supplier.Description) && supplier.Description.Contains(keyword, StringComparison.OrdinalIgnoreCase)));
        }
        else
        {
            items = this.SupplierList;
        }
        // Each refresh rebuilds the wrappers with IsSelected false, so any checkbox ticks are lost
        // whenever the list is refreshed.
        List<ProductSupplierModel> suppliersList = items.OrderBy(supplier => supplier.Name).Select(supplier => new ProductSupplierModel(supplier) 
            { 
                Supplier = supplier, 
                IsSelected = false 
            }).ToList();
        // Clears and refills the same ObservableCollection instead of assigning a new one, so
        // bindings to FilteredSupplierList keep working.
        FilteredSupplierList.Clear();
        foreach (var item in suppliersList)
        {
            FilteredSupplierList.Add(item);
        }
        // Restores the selection by SupplierId, not by reference, because every refresh builds new
        // ProductSupplierModel wrappers. If the previous selection is filtered out or was null,
        // SelectedSupplier becomes null.
        SelectedSupplier = FilteredSupplierList.Where(it => savedSelectedItem?.Supplier.SupplierId == it.Supplier.SupplierId).FirstOrDefault();
        TotalSupplier = FilteredSupplierList.Count;
    }

    partial void OnKeywordFilterChanged(string? value)
    {
        // Typing in the filter re-runs the search on every change.
        RefreshSupplierList(value);
    }

    partial void OnIsAllSelectedChanged(bool value)
    {
        foreach (var item in FilteredSupplierList)
        {
            item.IsSelected = value;
        }
    }

    [RelayCommand]
    void Options()
    {
        OptionsVisible = !OptionsVisible;
    }

    [RelayCommand]
    async Task EditSupplier(ProductSupplierModel supplier)
    {
        SelectedSupplier = supplier;
        await this.ViewModelService.ShowSupplierFormDialog(supplier.Supplier.Name, string.Empty, supplier.Supplier,
            (dialogResult, value) =>
            {
                // A null value from the form leaves the wrapped supplier as it was, but the list
                // is still refreshed.
                if (value != null)
                {
                    supplier.Supplier = value;
                }
                RefreshSupplierList(null);
            });

    }

    [RelayCommand]
    async Task AddSupplier()
    {
        await this.ViewModelService.ShowEntryInputDialog(ProductSupplierListRes.EnterSupplierName, string.Empty, string.Empty,
            ESystemKeyboardType.Text, async (dialogResult, value) =>
        {
            // Only a confirmed, non-empty name creates a supplier. Whitespace-only names still
            // pass this check.
            if (dialogResult == true && !string.IsNullOrEmpty(value))
            {
                Supplier newSupplier = new Supplier()
                {
                    SupplierId = Guid.NewGuid(),
                    Name = value,
                    xModifiedDate = DateTime.Now
                };
                await this.CallApiAsync(() => this.ViewModelService.SupplierService.SaveSupplierApiAsync(newSupplier),
                    "AddSupplier", async (data) =>
                    {
                        this.SupplierList.Add(data);
                        OptionsVisible = false;
                        ProductSupplierModel supplier = new ProductSupplierModel(data);
                        // Opens the edit form straight away for the new supplier. Its callback
                        // refreshes the list again once the form closes.
                        await EditSupplier(supplier);
                    }, (errorMessage, error) =>
                    {
                        this.ConfirmRetry(AppRes.ConfirmRetry, errorMessage, error, false, async (result) =>
                        {
                            if (result == true)
                            {
                                // Retrying restarts AddSupplier from the name prompt, so the user
                                // enters the name again and a new SupplierId is generated.
                                await AddSupplier();
                            }
                        });
                    }, true, AppRes.Processing);
                // Runs after CallApiAsync returns, whether the save succeeded or failed. On
                // success the new supplier is already in SupplierList.
                RefreshSupplierList(null);
            };
        }, false);
    }

    [RelayCommand]
    async Task DeleteSupplier()
    {
        // Only checked rows in the current filtered view are deleted. Rows hidden by the keyword
        // are never removed, even after Select All.
        List<Supplier> suppliersToRemove = this.FilteredSupplierList.Where(x => x.IsSelected).Select(x => x.Supplier).ToList();
        if (suppliersToRemove.Count == 0)
        {
            return;
        }
        List<ChoiceItem> choices = new List<ChoiceItem>()
            {
                new ChoiceItem() { Value = "yes", Name = AppRes.Yes },
                new ChoiceItem() { Value = "no", Name = AppRes.No }
            };
        // The format gets the selected count, for example 3 for three checked rows. The value 1 is
        // passed along with the two choices.
        await this.ViewModelService.ShowChoiceDialog(AppRes.Confirm, string.Format(ProductSupplierListRes.DeleteConfirm, suppliersToRemove.Count),
                        null, choices, 1, async (dialogResult, choice) =>
                        {
                            if (dialogResult == true && choice != null && choice.Value == "yes")
                            {
                                // Deletes one supplier per API call, in order. Each success
                                // removes that supplier and refreshes the list, so the rest keep
                                // going after a failure.
                                foreach (var supplier in suppliersToRemove)
                                {
                                    await this.CallApiAsync(() => this.ViewModelService.SupplierService.DeleteSupplierApiAsync(supplier),
                            "DeleteSupplier", (data) =>
                            {
                                this.SupplierList.Remove(supplier);
                                OptionsVisible = false;
                                // Resetting IsAllSelected runs OnIsAllSelectedChanged, which only
                                // goes through the current rows. The refresh that follows creates
                                // unselected rows anyway.
                                IsAllSelected = false;
                                RefreshSupplierList(null);
                            }, (errorMessage, error) =>
                            {
                                this.ConfirmRetry(AppRes.ConfirmRetry, errorMessage, error, false, async (result) =>
                                {
                                    if (result == true)
                                    {
                                        // Retrying reruns the whole command. Earlier refreshes
                                        // have already cleared the checkboxes, so this may find
                                        // nothing selected and return without asking.
                                        await DeleteSupplier();
                                    }
                                });
                            }, true, AppRes.Processing);
                                }
                            }
                            else
                            {
                                Console.WriteLine("DeleteSupplier, dialogResult == false || choice == null");
                            }
                        });
    }
}
