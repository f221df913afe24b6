using SelvoLio.Resources.Languages;
using SelvoLio.Services;
using SelvoLio.ViewModels;
using Camera.MAUI;

namespace SelvoLio.Views;

public partial class MenuScanDialog : ContentPage
{
    private static readonly TimeSpan S_LiveAnalysisInterval = TimeSpan.FromMilliseconds(700);

    private IDispatcherTimer? _LiveTimer;
    private bool _IsAnalysisRunning;

    // Bytes de la photo en cours de relecture, envoyés si l'utilisateur valide.
    private byte[]? _CapturedBytes;

    // Set when the page stops the camera on disappearing, so it restarts when the page reappears.
    private bool _CameraStoppedOnDisappearing;

    public MenuScanDialog(MenuScanDialogModel viewModel, Action<bool, byte[]?> callback)
    {
        // The callback is set before Loaded, so anything Loaded triggers can already use it.
        viewModel.Callback = callback;
        viewModel.Loaded();

        InitializeComponent();
        BindingContext = viewModel;
    }

    public MenuScanDialogModel ViewModel
    {
        get
        {
            return (MenuScanDialogModel)BindingContext;
        }
    }

    protected override async void OnAppearing()
    {
        base.OnAppearing();

        if (!_CameraStoppedOnDisappearing)
        {
            return;
        }

        _CameraStoppedOnDisappearing = false;
        cameraView.IsVisible = true;
        if (ViewModel.IsFraming)
        {
            try
            {
                await StartCameraAtMaxResolutionAsync();
                StartLiveAnalysis();
            }
            catch
            {
            }
        }
    }

    protected override void OnDisappearing()
    {
        // Stop the ticks first, so none grabs a snapshot from a camera that is going away.
        StopLiveAnalysis();
        cameraView.IsVisible = false;
        _CameraStoppedOnDisappearing = true;
        _ = cameraView.StopCameraAsync();

        base.OnDisappearing();
    }

    /// <summary>
    /// Appelé dès que la liste des caméras est connue : on choisit la caméra
    /// voulue et on rafraîchit l'état du bouton « retourner ».
    /// </summary>
    private void Camera_CamerasLoaded(object sender, EventArgs e)
    {
        try
        {
            cameraView.Camera = SelectCamera(ViewModel.IsFrontCamera);
            ViewModel.CanSwitchCam = cameraView.Cameras.Count > 1;

            MainThread.BeginInvokeOnMainThread(async () =>
            {
                PermissionStatus lPermissionStatus = await Permissions.CheckStatusAsync<Permissions.Camera>();
                if (lPermissionStatus != PermissionStatus.Granted)
                {
                    lPermissionStatus = await Permissions.RequestAsync<Permissions.Camera>();
                }

                // Checked again after the request, since the user may refuse it.
                if (lPermissionStatus != PermissionStatus.Granted)
                {
                    await cameraView.StopCameraAsync();
                    await DisplayAlertAsync(StockManagement.Inventory.ScanCounter.ScanCounterRes.PermissionDenied, StockManagement.Inventory.ScanCounter.ScanCounterRes.PleaseEnableTheCamera, AppRes.Ok);
                    return;
                }

                // The camera is stopped before restarting, so it comes back at native resolution
                // after the permission check.
                await cameraView.StopCameraAsync();
                await StartCameraAtMaxResolutionAsync();
                StartLiveAnalysis();
            });
        }
        catch
        {
        }
    }

    private Task StartCameraAtMaxResolutionAsync()
    {
        // Size(0, 0) asks Camera.MAUI to keep the camera's native resolution
        // instead of downscaling to the view size. A higher-resolution capture
        // makes thin menu text readable.
        return cameraView.StartCameraAsync(new Size(0, 0));
    }

    /// <summary>
    /// Drives the framing analysis from a timer: each tick grabs a frame and lets
    /// MenuScanDialogModel.ApplyLiveQuality update the framing guidance.
    /// </summary>
    private void StartLiveAnalysis()
    {
        // Starting twice would create a second timer and double the analysis rate, so a running
        // timer is kept as it is.
        if (_LiveTimer is not null)
        {
            return;
        }

        _LiveTimer = Dispatcher.CreateTimer();
        _LiveTimer.Interval = S_LiveAnalysisInterval;
        _LiveTimer.Tick += OnLiveAnalysisTick;
        _LiveTimer.Start();
    }

    private void StopLiveAnalysis()
    {
        if (_LiveTimer is null)
        {
            return;
        }

        _LiveTimer.Stop();
        // Detach the handler before dropping the timer so a stopped timer cannot fire into this
        // page.
        _LiveTimer.Tick -= OnLiveAnalysisTick;
        _LiveTimer = null;
    }

    /// <summary>
    /// One analysis tick : grabs a frame, hands the pixel work to a background
    /// thread, then drives the UI with the result. A tick that comes while the
    /// previous analysis is still running is skipped.
    /// </summary>
    private async void OnLiveAnalysisTick(object? sender, EventArgs e)
    {
        // Skip a tick while the previous analysis is still awaiting its result, so analyses never
        // overlap, and skip it outside framing, when the camera is frozen on a review image.
        if (_IsAnalysisRunning || !ViewModel.IsFraming)
        {
            return;
        }

        _IsAnalysisRunning = true;
        try
        {
            byte[]? bytes = CapturePreviewBytes();
            if (bytes is null || bytes.Length == 0)
            {
                return;
            }

            // The pixel work runs off the UI thread so the preview stays smooth. isPreview relaxes
            // the sharpness thresholds for a live frame.
            MenuScanQuality lQuality = await Task.Run(() => MenuScanQualityAnalyzer.Analyze(bytes, isPreview: true));

            // Check again after the await, because a snapshot or gallery pick may have entered
            // review while the analysis ran. A late live result would otherwise overwrite the
            // review guidance.
            if (ViewModel.IsFraming)
            {
                ViewModel.ApplyLiveQuality(lQuality);
            }
        }
        catch
        {
            // Analysis is best-effort during framing; the next tick retries.
        }
        finally
        {
            // Reset in finally so that a failed or empty capture cannot leave the flag set and
            // block every later tick.
            _IsAnalysisRunning = false;
        }
    }

    /// <summary>
    /// Grabs a frame and hands it over as JPEG bytes, or null when there is
    /// nothing usable.
    /// </summary>
    private byte[]? CapturePreviewBytes()
    {
        // GetSnapShot stores the frame in SnapShotStream, so ask for the frame
        // first, then read the stream.
        cameraView.GetSnapShot(Camera.MAUI.ImageFormat.JPEG);

        Stream? lStream = cameraView.SnapShotStream;
        // No frame yet, or an empty one, gives null, and the tick skips without analysis.
        if (lStream is null || lStream.Length == 0)
        {
            return null;
        }

        // The snapshot stream may be left at its end, so rewind it before copying.
        lStream.Position = 0;
        using MemoryStream lBuffer = new MemoryStream();
        lStream.CopyTo(lBuffer);

        return lBuffer.ToArray();
    }

    private async void ButtonSnapShot_Clicked(object sender, EventArgs e)
    {
        try
        {
            ViewModel.IsAnalyzing = true;
            // Stop the timer before taking the photo so that no live snapshot competes with the
            // capture.
            StopLiveAnalysis();

            using Stream? lPhotoStream = await cameraView.TakePhotoAsync(Camera.MAUI.ImageFormat.JPEG);
            if (lPhotoStream is null)
            {
                await DisplayAlertAsync(AppRes.Camera, "La photo n'a pas pu être prise.", AppRes.Ok);
                // Framing resumes after a failed capture. The same applies in the catch below.
                StartLiveAnalysis();
                return;
            }

            using MemoryStream lBuffer = new MemoryStream();
            await lPhotoStream.CopyToAsync(lBuffer);

            await EnterReviewAsync(lBuffer.ToArray());
        }
        catch (Exception ex)
        {
            System.Console.WriteLine("Erreur de capture : " + ex.Message);
            StartLiveAnalysis();
        }
        finally
        {
            ViewModel.IsAnalyzing = false;
        }
    }

    /// <summary>
    /// Lets the user choose an image already on the device, instead of taking a
    /// photo — for a file loaded from a computer.
    /// Returns the bytes, or <c>null</c> when nothing usable was chosen; <paramref name="onError"/>
    /// receives a readable reason for the photo dialog to show.
    /// </summary>
    public static async Task<byte[]?> PickMenuImageAsync(Action<string> onError)
    {
        FilePickerFileType lFileTypes = new FilePickerFileType(new Dictionary<DevicePlatform, IEnumerable<string>>
        {
            { DevicePlatform.MacCatalyst, new[] { "public.image" } },
            { DevicePlatform.iOS, new[] { "public.image" } },
            { DevicePlatform.Android, new[] { "image/*" } },
            { DevicePlatform.WinUI, new[] { ".jpg", ".jpeg", ".png", ".bmp", ".webp" } },
        });

        FileResult? lFile = await FilePicker.PickAsync(new PickOptions
        {
            PickerTitle = "Choisir la photo de la carte",
            FileTypes = lFileTypes,
        });
        if (lFile is null)
        {
            return null;
        }

        await using Stream lFileStream = await lFile.OpenReadAsync();
        using MemoryStream lBuffer = new MemoryStream();
        await lFileStream.CopyToAsync(lBuffer);

        // A file that yields no bytes gets its own message, separate from the format error.
        if (lBuffer.Length == 0)
        {
            onError("Le fichier sélectionné est vide ou inaccessible.");
            return null;
        }

        // Converts the file into a form the app can decode, or returns null when it cannot.
        byte[]? lDecodable = ImageFormatService.EnsureDecodable(lBuffer.ToArray());
        if (lDecodable is null)
        {
            onError("Cette image est dans un format que l'application ne sait pas lire. Réessayez avec un JPEG ou un PNG.");
        }

        return lDecodable;
    }

    private async void ButtonGallery_Clicked(object sender, EventArgs e)
    {
        try
        {
            string? lError = null;
            byte[]? lDecodable = await PickMenuImageAsync(message => lError = message);
            // An error is reported only for an empty or unreadable file. Cancelling the picker
            // returns null with no message and simply resumes framing.
            if (lError is not null)
            {
                await DisplayAlertAsync(AppRes.Camera, lError, AppRes.Ok);
            }

            if (lDecodable is null)
            {
                StartLiveAnalysis();
                return;
            }

            // The busy state starts only after the picker closes, so an open picker never shows
            // the dialog as analyzing.
            ViewModel.IsAnalyzing = true;
            StopLiveAnalysis();

            await EnterReviewAsync(lDecodable);
        }
        catch (Exception ex)
        {
            System.Console.WriteLine("Erreur de sélection : " + ex.Message);
            StartLiveAnalysis();
        }
        finally
        {
            ViewModel.IsAnalyzing = false;
        }
    }

    /// <summary>
    /// Freezes the camera and hands the captured image to the review step, where
    /// the user confirms or retries before anything reaches the server.
    /// </summary>
    private async Task EnterReviewAsync(byte[] bytes)
    {
        // Stored before the analysis so that confirming always sends exactly the image under
        // review.
        _CapturedBytes = bytes;

        // The review pass is not a preview, so the verdict that decides whether confirming is
        // blocked rests on the fuller analysis.
        MenuScanQuality lQuality = await Task.Run(() => MenuScanQualityAnalyzer.Analyze(bytes, isPreview: false));
        ViewModel.ApplyReviewQuality(lQuality);

        // The factory makes a fresh stream over the same bytes each time, so the image can be
        // loaded again without reading a stream that was already consumed.
        ViewModel.ReviewImage = ImageSource.FromStream(() => new MemoryStream(bytes));
        // Leaving framing also makes any pending live tick drop its result.
        ViewModel.IsFraming = false;

        await cameraView.StopCameraAsync();
    }

    private async void ButtonRetry_Clicked(object sender, EventArgs e)
    {
        _CapturedBytes = null;
        ViewModel.ReviewImage = null;
        // IsFraming must be true before the timer restarts, or every tick would return at once.
        ViewModel.IsFraming = true;
        ViewModel.LiveHint = "Cadrez la carte dans le repère";

        await StartCameraAtMaxResolutionAsync();
        StartLiveAnalysis();
    }

    private async void ButtonValid_Clicked(object sender, EventArgs e)
    {
        if (_CapturedBytes is null)
        {
            return;
        }

        // A blocking verdict only warns. The user may still send the photo, or cancel and stay on
        // review.
        if (ViewModel.IsReviewBlocking)
        {
            bool lSendAnyway = await DisplayAlertAsync(
                "Photo inexploitable",
                ViewModel.ReviewDetail + "\n\nL'IA a peu de chances d'y lire des produits. Envoyer quand même ?",
                "Envoyer quand même",
                "Reprendre");

            if (!lSendAnyway)
            {
                return;
            }
        }

        // The camera is released before the result goes to the view model.
        await cameraView.StopCameraAsync();
        await ViewModel.ConfirmAsync(_CapturedBytes);
    }

    private async void ButtonSwitch_Clicked(object sender, EventArgs e)
    {
        try
        {
            // Computed first, and the view model is updated only after the new camera is assigned.
            bool lWantFront = !ViewModel.IsFrontCamera;

            cameraView.Camera = SelectCamera(lWantFront);

            ViewModel.IsFrontCamera = lWantFront;

            await cameraView.StopCameraAsync();
            await StartCameraAtMaxResolutionAsync();
        }
        catch (Exception ex)
        {
            System.Console.WriteLine("Erreur lors du changement de caméra : " + ex.Message);
        }
    }

    /// <summary>
    /// Picks the camera to use: among the cameras at the wanted position, the one
    /// with the highest available resolution, otherwise the first camera.
    /// </summary>
    private CameraInfo? SelectCamera(bool wantFrontCamera)
    {
        // With no camera at the wanted position, the first camera of any position is used.
        CameraPosition lWanted = wantFrontCamera ? CameraPosition.Front : CameraPosition.Back;

        return cameraView.Cameras
            .Where(cam => cam.Position == lWanted)
            .OrderByDescending(cam => cam.AvailableResolutions?.Max(r => (double)r.Width * r.Height) ?? 0)
            .FirstOrDefault() ?? cameraView.Cameras.First();
    }
}
