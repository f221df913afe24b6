using SelvoLio.Resources.Languages;
using SelvoLio.ViewModels;
using Camera.MAUI;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics.Platform;
using static SelvoLio.Views.StockManagement.Inventory.ScanCounter.ScanCounterRes;

namespace SelvoLio.Views;

public partial class CameraInputDialog : ContentPage
{
    string _LastCapturedImagePath;
    // Set when OnDisappearing stops a live camera, so OnAppearing starts it again.
    bool _ResumeCamera;

    public CameraInputDialog(CameraInputDialogModel viewModel, Action<bool, Microsoft.Maui.Graphics.IImage> callback)
    {
        viewModel.Callback = callback;
        // Loaded is called after the callback is assigned, so the view model already holds the
        // callback when Loaded runs.
        viewModel.Loaded();
        InitializeComponent();
        BindingContext = viewModel;
    }

    /// <summary>
    /// Constructeur multi-photos (défilé) : accumule plusieurs prises avant de renvoyer la liste au service.
    /// </summary>
    public CameraInputDialog(CameraInputDialogModel viewModel, Action<bool, List<string>> multiCallback)
    {
        viewModel.MultiCallback = multiCallback;
        viewModel.Loaded();
        InitializeComponent();
        BindingContext = viewModel;
    }

    public CameraInputDialogModel ViewModel => (CameraInputDialogModel)BindingContext;

    protected override async void OnAppearing()
    {
        base.OnAppearing();
        if (!_ResumeCamera)
            return;
        _ResumeCamera = false;
        cameraView.IsVisible = true;
        try
        {
            await StartCameraAtMaxResolutionAsync();
        }
        catch (Exception ex)
        {
            Console.WriteLine("Erreur lors du redémarrage de la caméra : " + ex.Message);
        }
    }

    protected override async void OnDisappearing()
    {
        // The preview is hidden and the camera stopped whenever the page leaves the screen; a
        // live camera starts again when the page reappears, a reviewed photo keeps Retry.
        _ResumeCamera = ShutterGroup.IsVisible;
        cameraView.IsVisible = false;
        base.OnDisappearing();
        try
        {
            await cameraView.StopCameraAsync();
        }
        catch (Exception ex)
        {
            Console.WriteLine("Erreur lors de l'arrêt de la caméra : " + ex.Message);
        }
    }
    private void Camera_CamerasLoaded(object sender, EventArgs e)
    {
        try
        {
            // Sélectionner la caméra selon la position voulue
            cameraView.Camera = SelectCamera(ViewModel.IsFrontCamera);
            // The permission check and request show system UI and alerts, so they run on the main
            // thread even when CamerasLoaded is raised from another thread.
            MainThread.BeginInvokeOnMainThread(async () =>
            {
                var status = await Permissions.CheckStatusAsync<Permissions.Camera>();
                if (status == PermissionStatus.Granted)
                {
                    // The camera is stopped before it starts, so a session that is already running
                    // is restarted with the newly selected camera.
                    await cameraView.StopCameraAsync();
                    await StartCameraAtMaxResolutionAsync();
                }
                else if (await Permissions.RequestAsync<Permissions.Camera>() == PermissionStatus.Granted)
                {
                    await cameraView.StopCameraAsync();
                    await StartCameraAtMaxResolutionAsync();
                }
                else
                {
                    await cameraView.StopCameraAsync();
                    // Permission was refused, so the camera stays stopped and only the alert is
                    // shown.
                    await DisplayAlertAsync(PermissionDenied, PleaseEnableTheCamera, AppRes.Ok); // ✅ affiche dans le thread principal
                }
            });
        }
        catch
        {

        }
    }

    private static string GetCameraInputImageDirectory()
    {
        var directory = Environment.GetFolderPath(Environment.SpecialFolder.MyPictures);
        directory = Path.Combine(directory, "CameraInputImages");
        if (!Directory.Exists(directory))
        {
            Directory.CreateDirectory(directory);
        }
        return directory;
    }

    private void CleanOldImages()
    {
        // Tâche de fond pour nettoyer les anciennes images
        Task.Run(() =>
        {
            try
            {
                var directory = GetCameraInputImageDirectory();
                var dirInfo = new DirectoryInfo(directory);
                // Supprimer les fichiers plus vieux de 7 jours
                foreach (var file in dirInfo.GetFiles())
                {
                    // CreationTime is in local time and is compared with local Now. A file exactly
                    // 7 days old is kept; only older files are deleted.
                    if (file.CreationTime < DateTime.Now.AddDays(-7))
                    {
                        file.Delete();
                    }
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine("Erreur lors du nettoyage des images : " + ex.Message);
            }
        });
    }
    async void ButtonRetry_Clicked(object sender, EventArgs e)
    {
        // Effacer l'image actuelle
        myImage.Source = null;
        myImage.IsVisible = false;
        cameraView.IsVisible = true;
        // Masquer les boutons
        ButtonValid.IsVisible = false;
        ButtonRetry.IsVisible = false;
        ShutterGroup.IsVisible = true;
        // Redémarrer la caméra au max au cas où elle aurait été réinitialisée
        await StartCameraAtMaxResolutionAsync();
    }
    async void ButtonValid_Clicked(object sender, EventArgs e)
    {
        // Mode multi-photos : on arrête la caméra et on renvoie la liste des prises
        if (ViewModel.IsMultiCapture)
        {
            cameraView.IsVisible = false;
            await cameraView.StopCameraAsync();
            await ViewModel.ConfirmMulti();
            return;
        }

        myImage.IsVisible = false;
        cameraView.IsVisible = false;
        await cameraView.StopCameraAsync();

        // In single-photo mode, Confirm runs only after a snapshot has stored its path; with no
        // snapshot, Valider only stops the camera.
        if (!string.IsNullOrEmpty(_LastCapturedImagePath))
        {
            // The stream and the image are disposed when this block ends, so Confirm must finish
            // using the image before it returns.
            using var stream = File.OpenRead(_LastCapturedImagePath);
            using var image = PlatformImage.FromStream(stream);
            await ViewModel.Confirm(image);
        }
    }

    async void ButtonSnapShot_Clicked(object sender, EventArgs e)
    {
        try
        {
            // Limite atteinte : inutile de capturer (confirmer libèrera de la place)
            if (ViewModel.IsMultiCapture && ViewModel.IsCaptureLimitReached)
            {
                await DisplayAlertAsync(AppRes.Camera, $"Maximum {ViewModel.MaxCapturedPhotos} photo(s) pour cette prise de vue. Validez celles en attente avant d'en prendre d'autres.", AppRes.Ok);
                return;
            }

            var directory = GetCameraInputImageDirectory();
            // A GUID file name keeps every capture unique, so no photo overwrites an earlier one
            // in the shared folder.
            var imagePath = Path.Combine(directory, $"{Guid.NewGuid().ToString()}.png");

            //✅ Utiliser un Stream directement (pas de Task)
            using (Stream photoStream = await cameraView.TakePhotoAsync(Camera.MAUI.ImageFormat.PNG))
            {
                if (photoStream == null)
                {
                    await DisplayAlertAsync(AppRes.Camera, "La photo n'a pas pu être prise.", AppRes.Ok);
                    return;
                }

                // Sauvegarde du stream dans un fichier
                using (var fileStream = File.Create(imagePath))
                {
                    await photoStream.CopyToAsync(fileStream);
                }
            }

            // Mode multi-photos : on accumule les prises sans quitter le mode caméra
            if (ViewModel.IsMultiCapture)
            {
                // In multi mode, each photo's path is collected by the view model, and the screen
                // stays on the live camera for the next shot.
                ViewModel.AddCapturedPhoto(imagePath);
                CleanOldImages();
                // Reste sur la caméra pour la prochaine prise — le bouton Valider devient visible
                ButtonValid.IsVisible = true;
                return;
            }

            // Affichage de l'image capturée
            var uri = new Uri("file://" + imagePath);
            myImage.IsVisible = true;
            myImage.Source = imagePath;
            cameraView.IsVisible = false;
            await cameraView.StopCameraAsync();
            CleanOldImages();

            // UI
            ShutterGroup.IsVisible = false;
            ButtonValid.IsVisible = true;
            ButtonRetry.IsVisible = true;

            // The path is stored last, so it is set only when the whole capture and display
            // succeeded.
            _LastCapturedImagePath = imagePath;
        }
        catch (Exception ex)
        {
            Console.WriteLine("Erreur : " + ex.Message);
        }
    }

    private Task StartCameraAtMaxResolutionAsync()
    {
        // A requested size of 0×0 is passed to Camera.MAUI; this helper is the single place that
        // chooses the start size, so loading, retry and switch all start the camera the same way.
        return cameraView.StartCameraAsync(new Microsoft.Maui.Graphics.Size(0, 0));
    }

    /// <summary>
    /// Choisit la caméra dans la position voulue en privilégiant la plus haute résolution.
    /// </summary>
    private CameraInfo SelectCamera(bool wantFrontCamera)
    {
        var wanted = wantFrontCamera ? CameraPosition.Front : CameraPosition.Back;
        var candidates = cameraView.Cameras.Where(c => c.Position == wanted).ToList();
        // Ranks cameras by their largest resolution area (width × height); a camera whose
        // AvailableResolutions is null counts as 0. For example, 4000×3000 (12,000,000) ranks
        // above 1920×1080 (2,073,600). If no camera has the wanted position, the first camera in
        // the list is used. First() throws when the list is empty.
        return candidates.OrderByDescending(c => c.AvailableResolutions?.Max(r => r.Width * r.Height) ?? 0).FirstOrDefault()
            ?? cameraView.Cameras.First();
    }

    //✅ Changement de caméra avec logique identique à l’initialisation
    private async void ButtonSwitch_Clicked(object sender, EventArgs e)
    {
        try
        {
            var switchToFrontCamera = !ViewModel.IsFrontCamera;
            cameraView.Camera = SelectCamera(switchToFrontCamera);
            // The view model flag is updated only after SelectCamera has returned, so a failure
            // leaves the previous position recorded.
            ViewModel.IsFrontCamera = switchToFrontCamera;

            // Redémarrage propre comme au chargement
            await cameraView.StopCameraAsync();
            await StartCameraAtMaxResolutionAsync();
        }
        catch (Exception ex)
        {
            Console.WriteLine("Erreur lors du changement de caméra : " + ex.Message);
        }
    }


    // Bouton Annuler
    private async void Button_Clicked(object sender, EventArgs e)
    {
        await cameraView.StopCameraAsync();
        ViewModel.CancelCommand.Execute(null);
    }
}
