/*
 * Drives the back-office launch page for a selected store group. Each time the page appears it
 * leaves any group context on the cloud host, switches the business context to the group's
 * reference store when a group is set, and rebuilds the tile list. Tiles carry their own
 * callbacks, which the GotoApp command runs only when a group is set. Opening the group products
 * tile first makes sure the configuration object is loaded through InternalLoadConfigObject, which
 * on success starts InitApp and then runs the continuation, and on failure offers a retry.
 * IsAppInitialized is the state these paths share: it is cleared on first appearance and on
 * GoBackward, and set by InitApp.
 */
using SelvoLio.Views;
using Brimera.ApplicationObjects;
using Brimera.Objects;
using Brimera.Objects.api.DTO;
using SelvoLio.Converters;
using SelvoLio.Resources.Languages;
using SelvoLio.Services;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using System.Collections.ObjectModel;

namespace SelvoLio.ViewModels
{

    [QueryProperty(nameof(UserStoreGroupModel), nameof(UserStoreGroupModel))]
    public partial class BOGroupLaunchViewModel : BaseBusinessPageViewModel
    {

        /// <summary>
        /// Filled from the navigation query through the QueryProperty attribute and may be null;
        /// the tile-building and GotoApp paths check it before use.
        /// </summary>
        [ObservableProperty]
        private UserStoreGroupModel _UserStoreGroupModel;

        /// <summary>
        /// The bound tile list is cleared and refilled in place on every appearance, so the view
        /// keeps the same collection instance.
        /// </summary>
        [ObservableProperty]
        private ObservableCollection<ApplicationObject> _ApplicationObjects = new ObservableCollection<ApplicationObject>();

        /// <summary>
        /// Toggled by both the Options and GotoConfigReload commands.
        /// </summary>
        [ObservableProperty]
        private bool _OptionsVisible = false;


        /// <summary>
        /// Lets only the first OnAppearing clear IsAppInitialized; later appearances keep it, so an
        /// already loaded configuration is not reloaded.
        /// </summary>
        bool FirstTimeAppearing { get; set; } = true;

        public BOGroupLaunchViewModel(ViewModelService viewModelService) : base(viewModelService)
        {
        }

        public override void Loaded()
        {
            base.Loaded();
        }

        /// <summary>
        /// Appellé à chaque apparition de la page : on initialise les applications suivant UserStoreGroupModel,
        /// puis on les charges de manière asynchrone
        /// </summary>
        public override void OnAppearing()
        {
            // Runs before any other step, so a group context entered by
            // OpenGroupProductsInHostAsync is left every time the page shows again.
            CloudHost.LeaveGroup();

            if (UserStoreGroupModel != null)
            {
                // On a un vrai groupe sélectionné : on pousse son contexte.
                BusinessContext.NewWebApiContext(UserStoreGroupModel.RefUserStore.PosId);
                // Invalidated right after the new web API context is pushed, in the same way
                // GoBackward does after restoring the root context.
                ViewModelService.UserPermissions.InvalidateIdentity();

                // The name fields are copied onto the context that NewWebApiContext has just made
                // current.
                BusinessContext.Current.BusinessEntityName = UserStoreGroupModel.RefUserStore.Info.Name;
                BusinessContext.Current.BusinessEntityDisplayName = UserStoreGroupModel.RefUserStore.Info.DisplayName;
            }

            if (FirstTimeAppearing)
            {
                IsAppInitialized = false;
                FirstTimeAppearing = false;
            }

            // Tiles are rebuilt on every appearance, so a change in the reference store's Online
            // flag shows up the next time the page appears.
            OnCarreBOAppearing();
        }

        private void OnCarreBOAppearing()
        {
            List<ApplicationObject> commonApplicationObjects = new List<ApplicationObject>();

            // The products tile needs a group whose reference store is online, while the stores
            // tile below only needs a group; with no group the list ends up empty.
            if ((UserStoreGroupModel != null) && UserStoreGroupModel.RefUserStore.Online)
            {
                commonApplicationObjects.Add(new ApplicationObject("Produits du groupe", false, "produitsapp.png", "produitsapp.png", async () => await OpenGroupProductsAsync())
                {
                    Description = "Gérer tous les produits et les claviers du groupe"
                });
            }

            if (UserStoreGroupModel != null)
            {
                commonApplicationObjects.Add(new ApplicationObject("Établissements", false, "multibusinesshomeapp.png", "multibusinesshomeapp.png", () =>
                {
                    // Navigation only happens when the connection workflow reports true; false or
                    // null leaves the user on this page.
                    var wf = new BOConnectionWorkFlow(this.ViewModelService, this);
                    wf.Run(async (result) =>
                    {
                        if (result == true)
                        {
                            // The group name is escaped for the query string, and a null name
                            // gives "/stores?group=".
                            await ViewModelService.GotoBackOfficeAsync($"/stores?group={Uri.EscapeDataString(UserStoreGroupModel.GroupName ?? string.Empty)}");
                        }
                    });
                })
                {
                    Description = "Voir tous les établissements du groupe"
                });
            }

            ApplicationObjects.Clear();
            // Tiles are shown sorted by Name, whatever order they were added in.
            foreach (var it in from o in commonApplicationObjects orderby o.Name select o)
            {
                ApplicationObjects.Add(it);
            }
        }

        private async Task OpenGroupProductsAsync()
        {
            // When the configuration is already applied, the reload is skipped and the group
            // products page opens directly.
            if (IsAppInitialized)
            {
                await OpenGroupProductsInHostAsync();
            }
            else
            {
                await InternalLoadConfigObject(UserStoreGroupModel.RefUserStore, async () =>
                {
                    await OpenGroupProductsInHostAsync();
                });
            }
        }

        /// <summary>
        /// EnterGroup must run before navigation, so the products page opens in the group context.
        /// </summary>
        private Task OpenGroupProductsInHostAsync()
        {
            // Le shell passe en contexte groupe (live base du groupe) avant de naviguer
            // vers la page produits de la cloud sur le host permanent.
            CloudHost.EnterGroup(UserStoreGroupModel, this);
            return ViewModelService.GotoBackOfficeAsync("/products");
        }

        /// <summary>
        /// Resolved from the service provider on each access rather than held in a field;
        /// GetRequiredService throws if the host is not registered.
        /// </summary>
        private BackOfficeCloudHost CloudHost => ViewModelService.ServiceProvider.GetRequiredService<BackOfficeCloudHost>();

        #region Commands

        [RelayCommand]
        private async Task GoBackward()
        {
            // Order matters here: the flag is cleared, the group context is left, the root context
            // is restored and the identity is invalidated, all before navigating back.
            IsAppInitialized = false;

            // On sort d'éventuels contextes de groupe pour rester sur la base
            // locale de l'établissement principal avant de quitter le back-office.
            CloudHost.LeaveGroup();
            BusinessContext.RestoreRootContext();
            ViewModelService.UserPermissions.InvalidateIdentity();

            await ViewModelService.GoBackwardAsync();
        }

        [RelayCommand]
        private void GotoApp(ApplicationObject applicationObject)
        {
            if (UserStoreGroupModel == null)
            {
                // The information dialog is not awaited; the method returns at once.
                ViewModelService.DisplayInformationAsync("Aucun établissement");
                return;
            }

            // A tile without a callback does nothing.
            applicationObject.GoToCallback?.Invoke();
        }

        /// <summary>
        /// Same load-if-needed pattern as OpenGroupProductsAsync, but it navigates to the given
        /// route.
        /// </summary>
        private async Task GotoAppWithRequiredConfigObject(string route)
        {
            if (IsAppInitialized)
            {
                await ViewModelService.GotoAsync(route, true);
            }
            else
            {
                await InternalLoadConfigObject(UserStoreGroupModel.RefUserStore, async () =>
                {
                    await ViewModelService.GotoAsync(route, true);
                });
            }
        }

        /// <summary>
        /// userStore is only passed along to the retry call. On success, the InitApp code up to its
        /// first pending await runs before callBack, so IsAppInitialized is already true when
        /// navigation starts, while the blob sync may still be running.
        /// </summary>
        private async Task InternalLoadConfigObject(UserStore userStore, Action? callBack)
        {
            await CallApiAsync(() => ViewModelService.ConfigDataStore.ReloadConfigObjectApiAsync(false), "InternalLoadConfigObject",
                configObject =>
                {
                    FireAndForget.Forget(InitApp(configObject), "InternalLoadConfigObject");
                    callBack?.Invoke();
                },
                (errorMessage, error) =>
                {
                    // Each failure asks again and recurses on confirmation; declining ends without
                    // ever calling callBack.
                    ConfirmRetry(AppRes.ConfirmRetry, errorMessage, error, false, async result =>
                    {
                        if (result == true)
                        {
                            await InternalLoadConfigObject(userStore, callBack);
                        }
                    });
                }, true, AppRes.Loading);
        }

        /// <summary>
        /// Uses the currency of the first business entity, so at least one entity must be present.
        /// </summary>
        private async Task InitApp(ConfigObject configObject)
        {
            // Application ConfigObject based
            //
            SystemConfig.ApplyCurrencyCode(configObject.BusinessEntities[0].CurrencyCode);
            ProductPageGridColumnSizeConverter.Init(ViewModelService.SystemConfigurationStateService.GetProductPageSystemConfiguration().ProductPageOptions.ProductPageColumns);
            PrinterNameConverter.Init(ViewModelService.SystemConfigurationStateService);

            // Set before the blob sync, so a failed sync does not cause the configuration to be
            // reloaded the next time a tile is opened.
            IsAppInitialized = true;

            await LoadBlobs(true);
        }

        /// <summary>
        /// Sync errors are logged and swallowed, so InitApp always finishes once the configuration
        /// itself has been applied.
        /// </summary>
        private async Task LoadBlobs(bool forceDownload)
        {
            try
            {
                await ViewModelService.BlobDataService.SyncAll(forceDownload);
            }
            catch (Exception ex)
            {
                ViewModelService.Logger.LogError(ex, "Synchronize blobdata");
            }
        }

        
        private bool IsAppInitialized { get; set; } = false;

        [RelayCommand]
        private void Options()
        {
            OptionsVisible = !OptionsVisible;
        }

        [RelayCommand]
        private void GotoConfigReload()
        {
            // The workflow gets a null message, so the user first picks one through
            // SelectMessageWorkFlow; the final result is ignored.
            OptionsVisible = !OptionsVisible;

            var wf = new SendMessageToUserStoresWorkFlow(ViewModelService, this, ViewModelService.ApiRequestProvider, null);
            wf.Run((sendResult) =>
            {
            });
        }


        #endregion
    }
}
