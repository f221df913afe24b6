/*
 * Shows a hub of product-related tiles, offers to reload the point-of-sale machines when leaving,
 * and can broadcast the product configuration to user stores. OnAppearing rebuilds
 * ApplicationObjects each time the page appears. Each tile holds a callback that navigates through
 * ViewModelService, and GotoApp only invokes it. The two image-library tiles open their list
 * screens with a parameter dictionary that picks the blob category and the editing mode.
 * GoBackward reads a transfer flag from BusinessContext.Current to decide whether to prompt before
 * leaving.
 */
using SelvoLio.Views;
using SelvoLio.Views.Products;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using System.Collections.ObjectModel;


using SelvoLio.Converters;
using SelvoLio.Resources.Languages;
using Brimera.ApplicationObjects;
using Brimera.Objects;

namespace SelvoLio.ViewModels
{
    public partial class BOGroupProductHomeViewModel(ViewModelService viewModelService) : BaseBusinessPageViewModel(viewModelService)
    {
        /// <summary>
        /// Bound tile list; it is filled through Clear and Add on the same instance, so the view
        /// gets collection change notifications.
        /// </summary>
        [ObservableProperty]
        private ObservableCollection<ApplicationObject> _applicationObjects = [];

        /// <summary>
        /// Changed only by the Options command, which flips it.
        /// </summary>
        [ObservableProperty]
        private bool _optionsVisible;

        public override void Loaded()
        {
            base.Loaded();
        }

        public override void OnAppearing()
        {
            // Clearing first stops tiles from piling up when the page appears again, e.g. a second
            // visit would otherwise show eighteen tiles.
            ApplicationObjects.Clear();

            ApplicationObjects.Add(new ApplicationObject(
                CarreAppRes.ProductListApp,
                false,
                "listeproduitsapp.png",
                "listeproduitsapp.png",
                async () => await ViewModelService.GotoAsync(nameof(ProductListView))));

            ApplicationObjects.Add(new ApplicationObject(
                CarreAppRes.ProductCategoriesApp,
                false,
                "categoriesapp.png",
                "categoriesapp.png",
                async () => await ViewModelService.GotoAsync(nameof(ProductCategoryListView), true)));

            ApplicationObjects.Add(new ApplicationObject(
                CarreAppRes.KeyboardImages,
                false,
                "bibliothequeminapp.png",
                "bibliothequeminapp.png",
                async () => await GoToBlobDataMinList()));

            ApplicationObjects.Add(new ApplicationObject(
                CarreAppRes.CatalogImages,
                false,
                "bibliothequenormalapp.png",
                "bibliothequenormalapp.png",
                async () => await GoToBlobDataNormalList()));

            ApplicationObjects.Add(new ApplicationObject(
                CarreAppRes.AdjectivesApp,
                false,
                "commentairesapp.png",
                "commentairesapp.png",
                async () => await ViewModelService.GotoAsync(nameof(ProductAdjectiveListView), true)));

            ApplicationObjects.Add(new ApplicationObject(
                CarreAppRes.BrandsApp,
                false,
                "marquesapp.png",
                "marquesapp.png",
                async () => await ViewModelService.GotoAsync(nameof(ProductBrandListView), true)));

            ApplicationObjects.Add(new ApplicationObject(
                CarreAppRes.SuppliersApp,
                false,
                "fournisseursapp.png",
                "fournisseursapp.png",
                async () => await ViewModelService.GotoAsync(nameof(ProductSupplierListView), true)));

            // These two labels are literal French strings rather than CarreAppRes entries, so they
            // do not follow the resource language.
            ApplicationObjects.Add(new ApplicationObject("Claviers caisse",
                false,
                "carteapp.png",
                "carteapp.png",
                async () => await ViewModelService.GotoAsync(nameof(KeyboardSettingsView))));

            ApplicationObjects.Add(new ApplicationObject("Groupes d'options",
                false,
                "productmodifierapp.png",
                "productmodifierapp.png",
                async () => await ViewModelService.GotoAsync(nameof(ProductModifierPageListView), true)));
        }

        private async Task GoToBlobDataMinList()
        {
            // Keys are built with nameof on BlobDataListBaseViewModel properties so they match its
            // property names. "ProductMin" selects the keyboard-image category, and edition mode
            // on with selection off opens the list for editing.
            var parameters = new Dictionary<string, object>
            {
                { nameof(BlobDataListBaseViewModel.BlobDataCategory), "ProductMin" },
                { nameof(BlobDataListBaseViewModel.IsEditionMode), true },
                { nameof(BlobDataListBaseViewModel.IsSelectionMode), false }
            };

            await ViewModelService.GotoAsync(nameof(Views.BlobDataListMinView), parameters, true);
        }

        private async Task GoToBlobDataNormalList()
        {
            // Same parameters as the keyboard-image list except for the "ProductNormal" category,
            // which the catalog-image tile uses.
            var parameters = new Dictionary<string, object>
            {
                { nameof(BlobDataListBaseViewModel.BlobDataCategory), "ProductNormal" },
                { nameof(BlobDataListBaseViewModel.IsEditionMode), true },
                { nameof(BlobDataListBaseViewModel.IsSelectionMode), false }
            };

            await ViewModelService.GotoAsync(nameof(Views.BlobDataListNormalView), parameters, true);
        }

        /// <summary>
        /// Static because it needs nothing but the tile; a tile with a null callback does nothing.
        /// </summary>
        [RelayCommand]
        private static void GotoApp(ApplicationObject applicationObject)
        {
            applicationObject.GoToCallback?.Invoke();
        }

        [RelayCommand]
        private void GoBackward()
        {
            // Check if user has modify configuration objet and asking reload posmachines.
            if (this.HasChanges())
            {
                // Only a true result goes on to the refresh screen; false or null just leaves the
                // hub.
                ViewModelService.ShowConfirmDialog("Changements détectés", "Voulez-vous recharger les caisses?", null, "Non", "Oui", async (result) =>
                {
                    if (result == true)
                    {
                        // The hub is left first and the refresh screen pushed after, so both
                        // branches take one backward step each and the refresh screen stays shown.
                        await ViewModelService.GoBackwardAsync();
                        await ViewModelService.GotoAsync("PosMachinesRefreshControlView", true);
                    }
                    else
                    {
                        await ViewModelService.GoBackwardAsync();
                    }
                });
            }
            else
            {
                // The discarded task lets the command return at once, and any navigation exception
                // is not observed here.
                _ = ViewModelService.GoBackwardAsync();
            }
        }

        /// <summary>
        /// Any nonzero TransferConfigDataFlagValue counts as pending changes; only 0 skips the
        /// reload prompt.
        /// </summary>
        private bool HasChanges()
        {
            var context = BusinessContext.Current;

            return context.TransferConfigDataFlagValue != 0;
        }

        [RelayCommand]
        private void Options()
        {
            OptionsVisible = !OptionsVisible;
        }

        [RelayCommand]
        private void BroadcastConfigObject()
        {
            // The broadcast is attributed to a fixed "System" user name, not to a signed-in user.
            var userName = "System";
            // Builds a product import message from the current config object. It is stamped with
            // the current time and a time ten minutes later, sets both the big and min data flags,
            // and asks for all products to be transferred after processing.
            var message = Message.BuildProductImportConfigMessage(
                ViewModelService.ConfigDataStore.GetConfigObject(),
                DateTime.Now,
                DateTime.Now.AddMinutes(10),
                ETransferConfigDataFlag.BigDataFlag | ETransferConfigDataFlag.MinDataFlag,
                ETransferConfigActionAfterProcessing.TransferAllProducts,
                false,
                null,
                SystemConfig.MachineName,
                userName,
                []);

            // The workflow also receives this view model and the API request provider it uses for
            // sending.
            var broadcastWorkFlow = new SendMessageToUserStoresWorkFlow(ViewModelService, this, ViewModelService.ApiRequestProvider, message);
            broadcastWorkFlow.Run(sendResult =>
            {
                // Only a true result shows the two-second toast; a false or null result shows
                // nothing.
                if (sendResult == true)
                {
                    ViewModelService.ShowToastAsync("Transmis", 2000, "#323232", "White");
                }
            });
        }
    }
}
