/*
 * Backs a camera capture dialog that either returns one image through Callback or gathers several
 * photo file paths for MultiCallback. Captured photos are kept newest first in CapturedPhotos.
 * Every add or removal goes through RefreshCaptureState, which recomputes the has-photos flag, the
 * limit flag and the count text together. The dialog service is closed before any callback runs,
 * and cancelling reports failure to both callbacks.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Brimera.TechnicalServices;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;
using IImage = Microsoft.Maui.Graphics.IImage;

namespace SelvoLio.ViewModels;

public partial class CameraInputDialogModel : BaseViewModel
{
    /// <summary>
    /// Hard ceiling for a multi-capture session; a limit passed to the constructor is clamped into
    /// the range 1 to this value.
    /// </summary>
    public const int MaxCapturedPhotosLimit = 20;

    private readonly IDialogService _DialogService;
    private IDialogService DialogService => this._DialogService;

    [ObservableProperty]
    private LayoutOptions _VerticalOptions;

    [ObservableProperty]
    private bool _IsFrontCamera;

    [ObservableProperty]
    private bool _CanSwitchCam;

    [ObservableProperty]
    private bool _IsMultiCapture;

    [ObservableProperty]
    private bool _HasCapturedPhotos;
    /// <summary>
    /// Starts at the hard ceiling and can only be changed in the constructor, since the property
    /// has no setter.
    /// </summary>
    public int MaxCapturedPhotos { get; } = MaxCapturedPhotosLimit;

    [ObservableProperty]
    private bool _IsFirstInput = true;

    [ObservableProperty]
    private string _Message;

    [ObservableProperty]
    private string _Title;

    [ObservableProperty]
    private string _ImageName = "";

    /// <summary>
    /// Also raises CanCapture's change notification, because CanCapture is derived from this flag.
    /// </summary>
    [ObservableProperty]
    [NotifyPropertyChangedFor(nameof(CanCapture))]
    private bool _IsCaptureLimitReached;

    public ObservableCollection<CapturedPhotoModel> CapturedPhotos { get; } = new();

    public CameraInputDialogModel(
        IDialogService dialogService,
        string title,
        string message,
        bool canSwitchCam,
        bool frontCamera,
        bool isMultiCapture = false,
        int? maxCapturedPhotos = null)
    {
        this._DialogService = dialogService;

        this._Title = title;
        this._Message = message;
        this._VerticalOptions = AppDialogPreferences.DialogVerticalOptions;
        this._IsFrontCamera = frontCamera;
        this._CanSwitchCam = canSwitchCam;
        this._IsMultiCapture = isMultiCapture;

        // A null limit keeps the default of 20; otherwise the value is clamped, so 50 becomes 20
        // and 0 or a negative becomes 1.
        if (maxCapturedPhotos.HasValue)
            MaxCapturedPhotos = Math.Clamp(maxCapturedPhotos.Value, 1, MaxCapturedPhotosLimit);
    }

    public bool CanCapture => !IsCaptureLimitReached;

    /// <summary>
    /// Not observable on its own: RefreshCaptureState raises its change after each add or remove,
    /// giving text such as "3 / 20".
    /// </summary>
    public string CaptureCountText => $"{CapturedPhotos.Count} / {MaxCapturedPhotos}";

    public Action<bool, IImage> Callback { get; set; }

    public Action<bool, System.Collections.Generic.List<string>> MultiCallback { get; set; }

    public void AddCapturedPhoto(string filePath)
    {
        // Once the limit is reached, further photos are dropped without any notice.
        if (IsCaptureLimitReached) return;

        // Newest photos go first, and each item gets the shared remove command so its own button
        // can delete it.
        this.CapturedPhotos.Insert(0, new CapturedPhotoModel(filePath)
        {
            RemoveCommand = this.RemoveCapturedPhotoCommand
        });
        RefreshCaptureState();
    }

    private void RefreshCaptureState()
    {
        this.HasCapturedPhotos = this.CapturedPhotos.Count > 0;
        this.IsCaptureLimitReached = this.CapturedPhotos.Count >= this.MaxCapturedPhotos;
        this.OnPropertyChanged(nameof(CaptureCountText));
    }

    [RelayCommand]
    private void RemoveCapturedPhoto(CapturedPhotoModel photo)
    {
        // The list and flags are updated before the file is touched, so a failed delete still
        // removes the photo from the dialog and the failure is only written to the console.
        CapturedPhotos.Remove(photo);
        RefreshCaptureState();
        try
        {
            if (System.IO.File.Exists(photo.FilePath))
                System.IO.File.Delete(photo.FilePath);
        }
        catch (Exception ex)
        {
            Console.WriteLine("Erreur lors de la suppression de la photo : " + ex.Message);
        }
    }

    // ---------------------------------------------------------------------
    // COMMANDS (UI)
    // ---------------------------------------------------------------------

    // Annuler
    [RelayCommand]
    private async Task Cancel()
    {
        await this.DialogService.CloseDialogAsync();
        // Both callbacks receive false and null, whichever mode the dialog was opened in.
        this.Callback?.Invoke(false, null);
        this.MultiCallback?.Invoke(false, null);
    }

    [RelayCommand]
    public async Task Confirm(IImage image)
    {
        await this.DialogService.CloseDialogAsync();
        // Only the single-image callback is invoked here.
        this.Callback?.Invoke(true, image);
    }

    public async Task ConfirmMulti()
    {
        await this.DialogService.CloseDialogAsync();
        // Reversing undoes the newest-first order: photos taken A then B are stored as [B, A] and
        // returned as [A, B].
        this.MultiCallback?.Invoke(true, CapturedPhotos.Reverse().Select(it => it.FilePath).ToList());
    }
}
