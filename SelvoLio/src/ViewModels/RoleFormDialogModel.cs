/*
 * Drives a dialog for editing one role: it holds the role, the title and the dialog placement,
 * tracks which tab is shown, and ends through either Cancel or Valid. Each of these sends the role
 * to the role service, closes the dialog on success and then reports to Callback, with true for a
 * save or false for a cancel, passing the same Role instance. On failure the user is asked whether
 * to retry, and a retry reruns the same command.
 */
using Brimera.Objects;
using Brimera.Objects.Services.BusinessServices;
using SelvoLio.Views;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Microsoft.Maui.Controls;

namespace SelvoLio.ViewModels;

public partial class RoleFormDialogModel : BaseBusinessDialogViewModel
{
    private readonly RoleService _RoleService;
    private RoleService RoleService => _RoleService;

    [ObservableProperty]
    LayoutOptions verticalOptions;

    [ObservableProperty] Role role;
    [ObservableProperty] string title;
    [ObservableProperty] bool optionsVisible = false;

    /// <summary>
    /// Backing field for CurrentTab; it starts as General, the first enum member, so General is the
    /// selected tab before any SelectTab call.
    /// </summary>
    TabSelection currentTab;
    public RoleFormDialogModel(ViewModelService viewModelService, RoleService roleService, string title, Role role) : base(viewModelService)
    {
        _RoleService = roleService;
        this.role = role;
        this.title = title;
        verticalOptions = AppDialogPreferences.DialogVerticalOptions;
    }

    public TabSelection CurrentTab
    {
        get => currentTab;
        set
        {
            // Notifies only on a real change, so setting the same tab twice raises nothing.
            if (currentTab != value)
            {
                currentTab = value;
                OnPropertyChanged();
            }
        }
    }
    [RelayCommand]
    private void ShowOptions()
    {
        OptionsVisible = !OptionsVisible;
    }

    public enum TabSelection { General, Sale, Stock, Z, BusinessManagement, Products, Users, Settings, Others }

    [RelayCommand]
    public void SelectTab(string name)
    {
        // The text must match a TabSelection member name with the same casing or its number, e.g.
        // "Stock" or "2" selects Stock; unknown text leaves the tab unchanged. Each IsXSelected
        // flag is computed from CurrentTab and raises no notification of its own, so all nine are
        // raised here for bindings to refresh.
        if (Enum.TryParse(name, out TabSelection selected))
        {
            CurrentTab = selected;
            OnPropertyChanged(nameof(IsGeneralSelected));
            OnPropertyChanged(nameof(IsSaleSelected));
            OnPropertyChanged(nameof(IsStockSelected));
            OnPropertyChanged(nameof(IsZSelected));
            OnPropertyChanged(nameof(IsBusinessManagementSelected));
            OnPropertyChanged(nameof(IsProductsSelected));
            OnPropertyChanged(nameof(IsUsersSelected));
            OnPropertyChanged(nameof(IsSettingsSelected));
            OnPropertyChanged(nameof(IsOthersSelected));
        }
    }

    public bool IsGeneralSelected => CurrentTab == TabSelection.General;
    public bool IsSaleSelected => CurrentTab == TabSelection.Sale;
    public bool IsStockSelected => CurrentTab == TabSelection.Stock;
    public bool IsZSelected => CurrentTab == TabSelection.Z;
    public bool IsBusinessManagementSelected => CurrentTab == TabSelection.BusinessManagement;
    public bool IsProductsSelected => CurrentTab == TabSelection.Products;
    public bool IsUsersSelected => CurrentTab == TabSelection.Users;
    public bool IsSettingsSelected => CurrentTab == TabSelection.Settings;
    public bool IsOthersSelected => CurrentTab == TabSelection.Others;

    /// <summary>
    /// Set by the opener; if it is null the dialog still closes, but no result is reported.
    /// </summary>
    public Action<bool?, Role> Callback { get; set; }

    [RelayCommand]
    private async Task Cancel()
    {
        await CallApiAsync(() => RoleService.CancelChangesRoleApiAsync(Role),
           nameof(Cancel),
           async data =>
           {
               await ViewModelService.CloseDialogAsync();
               Callback?.Invoke(false, Role);
           },
            (errorMessage, error) =>
           {
               // Three-way answer: true reruns the whole Cancel, false closes and reports a cancel
               // even though the service call failed, and any other result leaves the dialog open.
               ConfirmRetryAbord(SelvoLio.Resources.Languages.AppRes.ConfirmRetry, errorMessage, error, async (result) =>
               {
                   if (result == true)
                       await Cancel();
                   else if (result == false)
                   {
                       await ViewModelService.CloseDialogAsync();
                       Callback?.Invoke(false, Role);
                   }
               });
           }, true, SelvoLio.Resources.Languages.AppRes.Processing);
    }

    [RelayCommand]
    private async Task Valid()
    {
        await CallApiAsync(() => RoleService.SaveRoleApiAsync(Role),
          nameof(Valid),
          async data =>
          {
              await ViewModelService.CloseDialogAsync();
              Callback?.Invoke(true, Role);
          },
           (errorMessage, error) =>
          {
              // Only a true answer retries; any other answer keeps the dialog open with the
              // unsaved role, so the user can edit again or cancel.
              ConfirmRetry(SelvoLio.Resources.Languages.AppRes.ConfirmRetry, errorMessage, error, false, async (result) =>
              {
                  if (result == true)
                      await Valid();
              });
          }, true, SelvoLio.Resources.Languages.AppRes.Loading);
    }
}
