/*
 * Backs the pad configuration home page. It holds the pad system configuration manager, lets the
 * user pick a wallpaper or logo image from the device, and uploads that image as blob data. Valid
 * then saves the configuration and navigates back. The constructor gives Manager a value over an
 * empty state, Loaded swaps in the configuration from the service, and OnAppearing reads Manager's
 * blob code to find the stored wallpaper file. Picking a wallpaper only changes the configuration
 * in memory; it is persisted when Valid saves.
 */
using Brimera.Objects;
using Brimera.TechnicalServices;
using SelvoLio.Resources.Languages;
using SelvoLio.Resources.Styles;
using SelvoLio.Views;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Media;
using Microsoft.Maui.Storage;

namespace SelvoLio.ViewModels
{
    public partial class PadConfigHomeViewModel : BaseBusinessPageViewModel
    {
        [ObservableProperty]
        private bool _IsSettingsVisible = true;

        [ObservableProperty]
        private PadSystemConfigurationManager _Manager;

        [ObservableProperty]
        private string _SelectedLogoPath = string.Empty;

        /// <summary>
        /// Starts as a bundled image name and becomes a file path when a stored wallpaper is found
        /// or a new one is picked.
        /// </summary>
        [ObservableProperty]
        private string _SelectedWallpaperPath = "fond_pointeuse.png";

        /// <summary>
        /// Read once, when the view model is constructed.
        /// </summary>
        [ObservableProperty]
        private string _AppVersion = AppInfo.Current.Version.ToString();

        [ObservableProperty]
        private int _LogoHeight;

        [ObservableProperty]
        private int _LogoWidth;

        public PadConfigHomeViewModel(ViewModelService viewModelService) : base(viewModelService)
        {
            // Manager is non-null from construction on; Loaded replaces this instance.
            Manager = new PadSystemConfigurationManager(new SystemConfigurationState());
        }

        public override void Loaded()
        {
            base.Loaded();
            // Replaces the whole manager, so bindings that go through Manager see the service's
            // configuration from here on.
            Manager = ViewModelService.SystemConfigurationStateService.GetPadSystemConfiguration();
        }

        public override void OnAppearing()
        {
            LoadMainPage();
        }

        private void LoadMainPage()
        {
            // With no blob code stored, the wallpaper path keeps its current value.
            if (!string.IsNullOrEmpty(Manager.ConfigGeneral.PadBlobCode))
            {
                //charge l'image de fond
                string filePath = ViewModelService.BlobDataService.GetBlobDataPath(Manager.ConfigGeneral.PadBlobCode);
                // A code whose file is not on disk also leaves the wallpaper path unchanged.
                if (File.Exists(filePath))
                {
                    SelectedWallpaperPath = filePath;
                }
            }


        }

        [RelayCommand]
        public async Task SelectImg(string selectedImageType)
        {
            try
            {
                // Any value other than "wallpaper" gets the logo title and, further down, the logo
                // code.
                string title = selectedImageType == "wallpaper" ? "Choisir fond" : "Choisir logo";

                string? sourcePath = null;

                //sélection de l'image
                var result = await FilePicker.PickAsync(new PickOptions
                {
                    PickerTitle = title,
                    FileTypes = FilePickerFileType.Images
                });

                // A cancelled picker returns null, so sourcePath stays null and nothing is
                // uploaded.
                if (result != null)
                {
                    sourcePath = result.FullPath;
                }
                if (!string.IsNullOrEmpty(sourcePath))
                {
                    // The whole image is read into memory; a read error lands in the catch block's
                    // alert.
                    byte[] imageBytes = File.ReadAllBytes(sourcePath);
                    BlobData blobData = new BlobData() { Data = imageBytes };
                    if (selectedImageType == "wallpaper")
                    {
                        // The wallpaper's code is also kept in the configuration, which Valid
                        // saves.
                        Manager.ConfigGeneral.PadBlobCode = "KioskImage\\HomeWallpaper.png";
                        // The preview shows the picked source file, not the uploaded blob.
                        SelectedWallpaperPath = sourcePath;
                        // The code is fixed, so every wallpaper pick is saved under the same code
                        // that LoadMainPage later looks up.
                        blobData.Code = "KioskImage\\HomeWallpaper.png";
                        blobData.Name = "HomeWallpaper.png";
                        blobData.Category = "KioskImage";
                    }
                    else
                    {
                        // Any other type is the logo, kept under its own code beside the wallpaper.
                        SelectedLogoPath = sourcePath;
                        blobData.Code = "KioskImage\\HomeLogo.png";
                        blobData.Name = "HomeLogo.png";
                        blobData.Category = "KioskImage";
                    }
                    // There is no success callback. On failure the user is asked to retry, and a
                    // true answer reruns SelectImg from the start, which reopens the picker rather
                    // than resending the same bytes.
                    await CallApiAsync(
                        () => ViewModelService.BlobDataService.SaveBlobDataApiAsync(blobData, false),
                        nameof(SelectImg),
                        onSuccess: null,
                        onFailure: (errorMessage, error) =>
                        {
                            ConfirmRetry(AppRes.ConfirmRetry, errorMessage, error, false, async (result) =>
                            {
                                if (result == true)
                                {
                                    // L'utilisateur veut réessayer 
                                    await SelectImg(selectedImageType);
                                }
                            });
                        },
                        true,
                        AppRes.Loading);
                    // Reached once CallApiAsync returns, with the category taken from the blob
                    // just built.
                    await ViewModelService.BlobDataService.SyncCategory(blobData.Category);
                }
            }
            catch (Exception ex)
            {
                // Any exception from picking, reading, uploading or syncing ends here as an alert
                // carrying its message.
                await Shell.Current.DisplayAlertAsync("Erreur", "Impossible de sélectionner l'image : " + ex.Message, "OK");
            }

        }

        /// <summary>
        /// Saves the pad Config and go backward.
        /// </summary>
        /// <returns>A Task.</returns>
        private async Task SavePadConfigAndGoBackward()
        {
            // On success the page goes back. On failure, true retries the whole save, false goes
            // back without saving, and any other result leaves the user on the page.
            await CallApiAsync(
                () => ViewModelService.SystemConfigurationStateService.SavePadSystemConfigurationApiAsync(),
                nameof(SavePadConfigAndGoBackward),
                onSuccess: async (data) =>
                {
                    await ViewModelService.GoBackwardAsync();
                },
                onFailure: (errorMessage, error) =>
                {
                    ConfirmRetry(AppRes.ConfirmRetry, errorMessage, error, false, async (result) =>
                    {
                        if (result == true)
                        {
                            // L'utilisateur veut réessayer
                            await SavePadConfigAndGoBackward();
                        }
                        else if (result == false)
                        {
                            // L'utilisateur abandonne
                            await ViewModelService.GoBackwardAsync();
                        }
                    });
                },
                true,
                AppRes.Loading);
        }
        /// <summary>
        /// Saves the pad Config and goes backward.
        /// </summary>
        /// <returns>A Task.</returns>
        [RelayCommand]
        private async Task Valid()
        {
            // Persisting here is what stores a PadBlobCode that SelectImg set in memory.
            await SavePadConfigAndGoBackward();
        }


        /// <summary>
        /// Changes the is settings visible.
        /// </summary>
        [RelayCommand]
        private void ChangeIsSettingsVisible()
        {
            // Each call flips the flag, which starts true.
            IsSettingsVisible = !IsSettingsVisible;
        }

    }
}
