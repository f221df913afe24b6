/*
 * Lists the back-office apps for the store received through the "UserStore" navigation query. On
 * first appearance it opens a web API context for the store's PosId, and on every appearance it
 * rebuilds the app tiles. Most tiles need the configuration object.
 * GotoAppWithRequiredConfigObject loads it through InternalLoadConfigObject, which offers a retry
 * on error. InitApp then sets up the converters and starts the blob sync before navigating.
 * IsAppInitialized keeps the load to once until GoBackward clears it and restores the root
 * context.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Brimera.ApplicationObjects;
using Brimera.Objects;
using Brimera.Objects.api.DTO;
using Brimera.TechnicalServices;
using SelvoLio.Converters;
using SelvoLio.Resources.Languages;
using SelvoLio.Services;
using SelvoLio.Views;
using SelvoLio.Views.Settings.SalesType;
using SelvoLio.Views.Settings.Tax;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Microsoft.Extensions.Logging;

namespace SelvoLio.ViewModels;

[QueryProperty("UserStore", "UserStore")]
public partial class BOConfigLaunchViewModel : BaseBusinessPageViewModel
{
    public BOConfigLaunchViewModel(ViewModelService viewModelService) : base(viewModelService)
    {
    }

    [ObservableProperty]
    UserStore _userStore;

    [ObservableProperty]
    ObservableCollection<ApplicationObject> _applicationObjects = new ObservableCollection<ApplicationObject>();

    [ObservableProperty]
    bool _optionsVisible;

    /// <summary>
    /// Makes the context switch and the reset happen only on the first appearance, not each time a
    /// child page returns here.
    /// </summary>
    private bool FirstTimeAppearing { get; set; } = true;

    public override void Loaded()
    {
        base.Loaded();
    }

    public override void OnAppearing()
    {
        if (FirstTimeAppearing)
        {
            if (UserStore != null)
            {
                BusinessContext.NewWebApiContext(UserStore.PosId);
            }

            // Forces the next tile that needs configuration to reload it for the newly selected
            // store.
            IsAppInitialized = false;
            FirstTimeAppearing = false;
        }
        // The list is rebuilt each time, so the tiles follow the current UserStore's Online and
        // Version values.
        RefreshApplications();
    }

    private void RefreshApplications()
    {
        List<ApplicationObject> applicationObjects = new List<ApplicationObject>();

        if (UserStore != null)
        {
            // Versions are compared numerically, component by component, so "4.10..." ranks
            // above "4.6...".
            if (UserStore.Online && RenriLiaVersion.IsAtLeast(UserStore.Version, "4.6.2504.559"))
            {
                // These four configuration-backed tiles appear only for an online store at or
                // above the version threshold.
                applicationObjects.Add(new ApplicationObject(CarreAppRes.ProductsApp, false, "produitsapp.png", "produitsapp.png", async () => await GotoAppWithRequiredConfigObject("ProductHomeView")));
                 applicationObjects.Add(new ApplicationObject(TaxRes.Tax, false, "tvaapp.png", "tvaapp.png", async () => await GotoAppWithRequiredConfigObject("TaxListView")));
                applicationObjects.Add(new ApplicationObject(SalesTypeRes.SalesType, false, "typesventesapp.png", "typesventesapp.png", async () => await GotoAppWithRequiredConfigObject("SalesTypeListView")));
                applicationObjects.Add(new ApplicationObject("Utilisateurs", false, "usersapp.png", "usersapp.png", async () => await GotoAppWithRequiredConfigObject("UserListView")));
            }
        }

        // The Support tile is added even without a store and navigates without loading the
        // configuration object.
        applicationObjects.Add(new ApplicationObject(CarreAppRes.SupportApp, false, "assistanceapp.png", "assistanceapp.png", async () => await ViewModelService.GotoAsync("SupportHomeView", true)));

        // Clearing and re-adding keeps the bound collection instance, and the tiles end up sorted
        // by display name, so the order depends on the resource language.
        this.ApplicationObjects.Clear();
        foreach (ApplicationObject applicationObject in applicationObjects.OrderBy(it => it.Name))
        {
            this.ApplicationObjects.Add(applicationObject);
        }
    }

    [RelayCommand]
    async Task GoBackward()
    {
        IsAppInitialized = false;
        BusinessContext.RestoreRootContext();
        await ViewModelService.GoBackwardAsync();
    }

    [RelayCommand]
    void GotoApp(ApplicationObject applicationObject)
    {
        // Without a store no tile opens, not even Support; the message is shown without being
        // awaited.
        if (UserStore == null)
        {
            ViewModelService.DisplayInformationAsync("Aucun établissement");
            return;
        }

        // A tile with no callback does nothing when tapped.
        if (applicationObject.GoToCallback != null)
        {
            applicationObject.GoToCallback();
        }
    }

    [RelayCommand]
    async Task GotoPosMachinesRefreshControl()
    {
        // Closes the options menu before any navigation or loading starts.
        this.OptionsVisible = false;

        if (IsAppInitialized)
        {
            await ViewModelService.GotoAsync("PosMachinesRefreshControlView", true);
        }
        else
        {
            await InternalLoadConfigObject(UserStore,
                    async () =>
                    {
                        await ViewModelService.GotoAsync("PosMachinesRefreshControlView", true);
                    });
        }
    }

    /// <summary>
    /// Navigates directly when the configuration is already loaded; otherwise it loads first and
    /// navigates from the success callback.
    /// </summary>
    async Task GotoAppWithRequiredConfigObject(string route)
    {
        if (IsAppInitialized)
        {
            await ViewModelService.GotoAsync(route, true);
        }
        else
        {
            await InternalLoadConfigObject(UserStore,
                     async () =>
                     {
                         await ViewModelService.GotoAsync(route, true);
                     });
        }
    }

    /// <summary>
    /// Refreshes the connection and reloads the configuration through the API. On success it runs
    /// InitApp and then the callback. On failure it asks whether to retry, and only an answer of
    /// true calls this method again with the same arguments. Since callBack is an Action, async
    /// lambdas passed here run unawaited.
    /// </summary>
    private async Task InternalLoadConfigObject(UserStore userStore, Action callBack)
    {
        await this.CallApiAsync(
        async () =>
        {
            this.ViewModelService.PosRequestProvider.RefreshConnection();
            return await this.ViewModelService.ConfigDataStore.ReloadConfigObjectApiAsync();
        },
        nameof(InternalLoadConfigObject),
        (configObject) =>
        {
            InitApp(configObject);

            // Called after InitApp, so IsAppInitialized is already true when navigation happens.
            callBack?.Invoke();
        },
        (errorMessage, error) =>
            ConfirmRetry(AppRes.ConfirmRetry, errorMessage, error, false, async (result) =>
            {
                if (result == true)
                {
                    await InternalLoadConfigObject(userStore, callBack);
                }
            }), true, AppRes.Loading);
    }

    private void InitApp(ConfigObject configObject)
    {
        //Init ProductPageGridColumnSizeConverter
        int defaultColumnCount = this.ViewModelService.SystemConfigurationStateService.GetProductPageSystemConfiguration().ProductPageOptions.ProductPageColumns;
        ProductPageGridColumnSizeConverter.Init(defaultColumnCount);
        PrinterNameConverter.Init(this.ViewModelService.SystemConfigurationStateService);

        // Set before the blob sync starts, so a failed sync does not cause the configuration to be
        // reloaded.
        IsAppInitialized = true;

        // Fire-and-forget: LoadBlobs is async void and is not awaited, so navigation goes ahead
        // while blobs still sync.
        LoadBlobs(false);
    }

    private async void LoadBlobs(bool forceDownload)
    {
        try
        {
            await this.ViewModelService.BlobDataService.SyncAll(forceDownload);
        }
        catch (Exception error)
        {
            // Sync errors are only logged and never reach the user or change IsAppInitialized.
            this.ViewModelService.Logger.LogError(error, "Synchronize blobdata");
        }
    }

    /// <summary>
    /// True once the configuration object has been loaded for the current context; cleared on first
    /// appearance and when going back.
    /// </summary>
    bool IsAppInitialized { get; set; }

    [RelayCommand]
    void Options()
    {
        this.OptionsVisible = !this.OptionsVisible;
    }
}
