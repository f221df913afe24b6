/*
 * Shows the product section's home page as a grid of tiles, each pairing a label and icon with a
 * navigation callback that `GotoApp` runs. The tiles are rebuilt each time the page appears.
 * Leaving the page depends on a global configuration-change flag in `BusinessContext.Current`.
 * When the flag is set, the user is asked whether to reload the registers before leaving.
 */
using System;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using Brimera.ApplicationObjects;
using Brimera.CarreWebComponents;
using Brimera.SuperApp;
using SelvoLio.Views;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;

namespace SelvoLio.ViewModels
{
    public partial class ProductHomeViewModel : BaseBusinessPageViewModel
    {
        [ObservableProperty]
        private bool _OptionsVisible;

        [ObservableProperty]
        private ObservableCollection<ApplicationObject> _ApplicationObjects = new();

        public ProductHomeViewModel(ViewModelService viewModelService) : base(viewModelService)
        {
        }
        
        public override void Loaded()
        {
            base.Loaded();
        }
        
        public override void OnAppearing()
        {
            // Clearing first keeps repeated appearances from adding duplicate tiles.
            ApplicationObjects.Clear();
            ApplicationObjects.Add(new ApplicationObject(Resources.Languages.CarreAppRes.ProductListApp, false,"listeproduitsapp.png", "listeproduitsapp.png", async ()=>
            {
                await ViewModelService.GotoAsync("ProductListView", false);
            }));
            ApplicationObjects.Add(new ApplicationObject(Resources.Languages.CarreAppRes.ProductCategoriesApp, false,"categoriesapp.png", "categoriesapp.png", async ()=>
            {
                await ViewModelService.GotoAsync("ProductCategoryListView", true);
            }));
            
            // Both image-library tiles go through helper methods because those routes need
            // navigation parameters.
            ApplicationObjects.Add(new ApplicationObject(Resources.Languages.CarreAppRes.KeyboardImages, false,"bibliothequeminapp.png", "bibliothequeminapp.png", async ()=>
            {
                await GoToBlobDataMinList();
            }));
            ApplicationObjects.Add(new ApplicationObject(Resources.Languages.CarreAppRes.CatalogImages, false,"bibliothequenormalapp.png", "bibliothequenormalapp.png", async ()=>
            {
                await GoToBlobDataNormalList();
            }));

            ApplicationObjects.Add(new ApplicationObject(Resources.Languages.CarreAppRes.AdjectivesApp, false,"commentairesapp.png", "commentairesapp.png", async ()=>
            {
                await ViewModelService.GotoAsync("ProductAdjectiveListView", true);
            }));
            
            ApplicationObjects.Add(new ApplicationObject(Resources.Languages.CarreAppRes.BrandsApp, false,"marquesapp.png", "marquesapp.png", async ()=>
            {
                await ViewModelService.GotoAsync("ProductBrandListView", true);
            }));
            
            ApplicationObjects.Add(new ApplicationObject(Resources.Languages.CarreAppRes.SuppliersApp, false,"fournisseursapp.png", "fournisseursapp.png", async ()=>
            {
                await ViewModelService.GotoAsync("ProductSupplierListView", true);
            }));

            // This label and the next one are literal French strings, unlike the other tiles,
            // which use localized resources.
            ApplicationObjects.Add(new ApplicationObject("Claviers caisse", false, "carteapp.png", "carteapp.png", async () => 
            { 
                await ViewModelService.GotoAsync("KeyboardSettingsView", false); 
            }));

            ApplicationObjects.Add(new ApplicationObject("Groupes d'options", false, "productmodifierapp.png", "productmodifierapp.png", async () => 
            { 
                await ViewModelService.GotoAsync("ProductModifierPageListView", true); 
            }));
            
            // `HasChanges` is computed from global state and has no backing field, so a change is
            // raised by hand to make bindings read the flag again each time the page appears.
            base.OnPropertyChanged("HasChanges");
        }

        /// <summary>
        /// Opens the library in edit mode without selection, filtered by the category key. It
        /// differs from the normal-library helper only in its view name and category value.
        /// </summary>
        private async Task GoToBlobDataMinList()
        {
            await ViewModelService.GotoAsync("BlobDataListMinView", new()
            {
                {"BlobDataCategory", "ProductMin"},
                {"IsEditionMode", true },
                {"IsSelectionMode", false }
            },true);
        }
        private async Task GoToBlobDataNormalList()
        {
            await ViewModelService.GotoAsync("BlobDataListNormalView", new()
            {
                {"BlobDataCategory", "ProductNormal"},
                {"IsEditionMode", true },
                {"IsSelectionMode", false }
            },true);
        }

        [RelayCommand]
        private static void GotoApp(ApplicationObject applicationObject)
        {
            applicationObject.GoToCallback?.Invoke();
        }

        [RelayCommand]
        private void GoBackward()
        {
            if (HasChanges)
            {
                // The buttons are "Non" and "Oui". Only true starts the register reload and leaves
                // the flag set. False or null resets the flag to 0 and goes back, so the prompt
                // does not appear again.
                ViewModelService.ShowConfirmDialog("Changements détectés", "Voulez-vous recharger les caisses?", null, "Non", "Oui", async (bool? result) =>
                {
                    if (result == true)
                    {
                        await BroadcastReload();
                    }
                    else
                    {
                        BusinessContext.Current.TransferConfigDataFlagValue = 0;
                        await ViewModelService.GoBackwardAsync();
                    }
                });
                // Returns so the page does not navigate back while the confirmation dialog is
                // still open.
                return;
            }
            // Navigation runs without being awaited because the command is synchronous.
            _ = ViewModelService.GoBackwardAsync();
        }

        /// <summary>
        /// Any non-zero flag value counts as pending changes.
        /// </summary>
        public bool HasChanges => BusinessContext.Current.TransferConfigDataFlagValue != 0;

        [RelayCommand]
        private void Options()
        {
            OptionsVisible = !OptionsVisible;
        }

        [RelayCommand]
        private async Task BroadcastReload()
        {
            // Also exposed as a command, so it can be called from the confirmation handler or
            // bound directly.
            await ViewModelService.GotoAsync("PosMachinesRefreshControlView", true);
        }
    }
}
