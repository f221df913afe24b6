/*
 * Backs the kiosk home configuration page by loading the stored time tracker configuration into
 * Manager, showing a stored wallpaper when its file exists, and letting the user pick wallpaper or
 * logo images. A picked image is read into a BlobData, saved through the blob service, and then
 * its category is synced. Picking a wallpaper also writes its blob code into Manager's general
 * settings, which is the value LoadMainPage later resolves to a file path. Valid saves the whole
 * configuration and navigates back, offering a retry when the save fails.
 */
using SelvoLio.Views;
using SelvoLio.Resources.Languages;
using Brimera.Objects;
using System;
using System.Threading.Tasks;
using CommunityToolkit.Maui.Views;
using Microsoft.Maui.Storage;
using System.IO;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;

namespace SelvoLio.ViewModels
{
    public partial class TimeTrackerConfigHomeViewModel : BaseBusinessPageViewModel
    {
        #region ObservableProperties        

        [ObservableProperty]
        bool _IsSettingsVisible = true;

        [ObservableProperty]
        TimeTrackerSystemConfigurationManager _Manager;

        /// <summary>
        /// Empty until a logo is picked through SelectImg.
        /// </summary>
        [ObservableProperty]
        string _SelectedLogoPath = string.Empty;

        /// <summary>
        /// Starts as a bundled image name and is replaced only by a picked wallpaper file or by a
        /// stored wallpaper blob whose file exists on disk.
        /// </summary>
        [ObservableProperty]
        string _SelectedWallpaperPath = "fond_pointeuse.png";

        [ObservableProperty]
        string _AppVersion = Microsoft.Maui.ApplicationModel.AppInfo.Current.Version.ToString();

        [ObservableProperty]
        int _LogoHeight;

        [ObservableProperty]
        int _LogoWidth;

        #endregion //ObservableProperties

        #region Constructors

        public TimeTrackerConfigHomeViewModel(ViewModelService viewModelService)
            : base(viewModelService)
        {
            // Placeholder manager over an empty state so bindings to Manager have an object before
            // Loaded replaces it with the stored configuration.
            _Manager = new TimeTrackerSystemConfigurationManager(new SystemConfigurationState());
        }

        #endregion //Constructors

        #region BaseViewModel Methods

        public override void Loaded()
        {
            base.Loaded();
            // Swapping in the stored configuration through the generated setter raises change
            // notification, so bound controls refresh.
            Manager = ViewModelService.SystemConfigurationStateService.GetTimeTrackerSystemConfiguration();
        }


        public override void OnAppearing()
        {
            // LoadMainPage reads Manager's settings, so what it finds depends on whether Loaded
            // has already replaced the placeholder manager.
            LoadMainPage();
        }

        #endregion //BaseViewModel Methods

        #region Methods

        private void LoadMainPage()
        {
            // An empty blob code leaves the current wallpaper path untouched.
            if (!string.IsNullOrEmpty(Manager.ConfigGeneral.TimeTrackerBlobCode))
            {
                var bassPath = ViewModelService.BlobDataService.GetBlobDataPath(Manager.ConfigGeneral.TimeTrackerBlobCode);

                // The blob service only maps the code to a path; if no file exists there, the
                // current wallpaper value stays.
                if (File.Exists(bassPath))
                {
                    SelectedWallpaperPath = bassPath;
                }
            }
        }

        #endregion //Methods

        #region Commands

        [RelayCommand]
        public async Task SelectImg(string selectedImageType)
        {
            try
            {
                // Any value other than "wallpaper" is treated as the logo, both for this title and
                // for the blob chosen below.
                string selectionTitle = selectedImageType== "wallpaper" ? "Choisir fond" : "Choisir logo";

                string? selectedImgPath = null;
                var result = await FilePicker.PickAsync(new PickOptions
                {
                    PickerTitle = selectionTitle,
                    FileTypes = FilePickerFileType.Images
                });

                // A cancelled picker returns null, which leaves selectedImgPath null so nothing is
                // read or saved.
                if (result is not null)
                    selectedImgPath = result.FullPath;

                if (!string.IsNullOrEmpty(selectedImgPath))
                {
                    // The whole image is read into memory at once, and the bytes travel inside the
                    // BlobData to the save call.
                    var bytes = File.ReadAllBytes(selectedImgPath);

                    // Code, Name and Category are set below by the branch of the image type.
                    var blobData = new BlobData
                    {
                        Data = bytes
                    };

                    if (selectedImageType == "wallpaper")
                    {
                        // Recording the code in the configuration is what lets LoadMainPage find
                        // this wallpaper later; the logo branch does not touch the configuration.
                        Manager.ConfigGeneral.TimeTrackerBlobCode = "KioskImage\\HomeWallpaper.png";
                        SelectedWallpaperPath = selectedImgPath;

                        blobData.Code = "KioskImage\\HomeWallpaper.png";
                        blobData.Name = "HomeWallpaper.png";
                        blobData.Category = "KioskImage";
                    }
                    else
                    {
                        // Any other type is the logo, kept under its own code beside the wallpaper.
                        SelectedLogoPath = selectedImgPath;

                        blobData.Code = "KioskImage\\HomeLogo.png";
                        blobData.Name = "HomeLogo.png";
                        blobData.Category = "KioskImage";
                    }

                    
                    // On failure the user is asked to retry, and a yes calls SelectImg again with
                    // the same type, which reopens the picker rather than resending these bytes.
                    await this.CallApiAsync<BlobData>(
                    apiCall: () => ViewModelService.BlobDataService.SaveBlobDataApiAsync(blobData, false),  //Les fichiers images peuvent être très importante lors de la cration des environnemrnts des clients. Afin de pallier un eventuel timeout on utilise la méthode asynchrone ---
                    callMethodName: nameof(SelectImg),
                    onSuccess: null,
                    onFailure: (errorMessage, error) =>
                    {
                        ConfirmRetry(AppRes.ConfirmRetry, errorMessage, error, false,
                        async (result) =>
                        {
                            if (result is true)
                                await SelectImg(selectedImageType);
                        });
                    },
                    isBusy: true, busyMessage: AppRes.Loading);

                    // Syncs the KioskImage category once the save call has returned.
                    await ViewModelService.BlobDataService.SyncCategory(blobData.Category);
                    
                }
            }
            catch (Exception ex)
            {
                // Any exception from the steps above is shown as an alert instead of escaping the
                // command.
                await Shell.Current.DisplayAlertAsync("Erreur", $"Impossible de sélectionner l'image : {ex.Message}", "OK");
            }
        }

        /// <summary>
        /// On success the page goes back. On failure a true answer retries the save, a false answer
        /// goes back without saving, and any other answer leaves the page in place.
        /// </summary>
        private async Task SaveTimeTrackerConfigAndGoBackward()
        {
            await this.CallApiAsync<TimeTrackerSystemConfigurationManager>(
            apiCall: () => ViewModelService.SystemConfigurationStateService.SaveTimeTrackerSystemConfigurationApiAsync(),
            callMethodName: nameof(SaveTimeTrackerConfigAndGoBackward),
            onSuccess: async (data) => {
                await ViewModelService.GoBackwardAsync();
            },
            onFailure: (errorMessage, error) =>
            {
                ConfirmRetry(AppRes.ConfirmRetry, errorMessage, error, false,
                async (result) =>
                {
                    if (result is true)
                        await SaveTimeTrackerConfigAndGoBackward();
                    else if (result is false)
                        await ViewModelService.GoBackwardAsync();
                    
                });
            },isBusy: true, busyMessage: AppRes.Loading);
        }
        #endregion

        #region Commands

        [RelayCommand]
        private async Task Valid()
        {
            await SaveTimeTrackerConfigAndGoBackward();
        }

        [RelayCommand]
        private void ChangeIsSettingsVisible()
        {
            // Flips the settings panel, which starts visible.
            IsSettingsVisible= !IsSettingsVisible;
        }
        
        #endregion //Commands
    }
}
