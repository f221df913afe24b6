/*
 * Shows a toast that closes itself after a set time. The constructors take the toast's size,
 * colours, message and duration from the kiosk toast config for the given toast type, and a
 * message or duration passed in takes precedence. Each show starts a one-shot timer that, after
 * DurationInS seconds, runs Dismiss on the main thread. The _IsDismissed flag lets Dismiss act
 * only once per show, and it then calls the close callback if one was given or otherwise completes
 * the task that ShowAsync is awaiting. The show methods read Message and DurationInS, so
 * InitializeFromConfig must run first.
 */
using Brimera.Objects.Kiosk;
using Brimera.Objects.UIConfig;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using System.Timers;

namespace SelvoLio.ViewModels;

/// <summary>
/// ViewModel pour le toast overlay
/// S'affiche par-dessus tout et disparaît automatiquement après X secondes
/// </summary>
public partial class KioskToastOverlayViewModel : ObservableObject
{
    /// <summary>
    /// One-shot timer. It is replaced on every show and is stopped, disposed and set to null by
    /// Dismiss.
    /// </summary>
    private System.Timers.Timer? _DismissTimer;
    /// <summary>
    /// Completed with true by Dismiss, but only when _CloseCallback is null. A new instance is
    /// created on each ShowAsync call.
    /// </summary>
    private TaskCompletionSource<bool>? _TaskCompletionSource;
    /// <summary>
    /// Stops a timer tick and the Dismiss command from both running the close logic. Each show
    /// resets it to false.
    /// </summary>
    private bool _IsDismissed;
    private Action? _CloseCallback;
    /// <summary>
    /// Per-type settings looked up from ToastConfig. It stays null when ToastConfig is null.
    /// </summary>
    private KioskToastTypeConfig? _ToastTypeConfig;

    public KioskToastConfig? ToastConfig { get; private set; }
    public EKioskToastType ToastType { get; private set; }

    [ObservableProperty]
    private bool _IsVisible;

    [ObservableProperty]
    private string _Message = "";

    [ObservableProperty]
    private int _DurationInS = 3;

    [ObservableProperty]
    private string _BackColor = "#28A745";

    [ObservableProperty]
    private double _ToastWidth = 400;

    [ObservableProperty]
    private double _ToastHeight = 120;

    [ObservableProperty]
    private double _CornerRadius = 20;

    [ObservableProperty]
    private string _TextColor = "White";

    [ObservableProperty]
    private double _FontSize = 24;

    [ObservableProperty]
    private ColorPalette _ColorPaletteValue = ColorPalette.DefaultPalette;

    public KioskToastOverlayViewModel()
    {
    }

    public KioskToastOverlayViewModel(KioskToastConfig config, EKioskToastType toastType = EKioskToastType.ProductAdded)
    {
        ToastConfig = config;
        ToastType = toastType;
        InitializeFromConfig();
    }

    /// <summary>
    /// Starts the toast right away and discards ShowAsync's task. Dismiss later completes that task
    /// because no close callback is set.
    /// </summary>
    public KioskToastOverlayViewModel(KioskAppearanceConfig kioskAppearanceConfig, EKioskToastType toastType = EKioskToastType.ProductAdded, string? message = null, int? durationInS = null, ColorPalette? colorPalette = null)
    {
        ToastConfig = kioskAppearanceConfig.Toast;
        ToastType = toastType;
        ColorPaletteValue = colorPalette ?? ColorPalette.DefaultPalette;
        InitializeFromConfig(message, durationInS);

        _ = ShowAsync(Message, DurationInS);
    }

    /// <summary>
    /// Starts the toast right away with ShowAutoAsync. On dismissal, closeCallback runs instead of
    /// the task being completed.
    /// </summary>
    public KioskToastOverlayViewModel(KioskAppearanceConfig kioskAppearanceConfig, EKioskToastType toastType = EKioskToastType.ProductAdded, string? message = null, int? durationInS = null, ColorPalette? colorPalette = null,Action? closeCallback=null)
    {
        ToastConfig = kioskAppearanceConfig.Toast;
        ToastType = toastType;
        ColorPaletteValue = colorPalette ?? ColorPalette.DefaultPalette;
        _CloseCallback = closeCallback;
        InitializeFromConfig(message, durationInS);

        // Afficher le toast automatiquement
        _ = ShowAutoAsync(Message, DurationInS);
    }

    /// <summary>
    /// The precedence is the argument first, then the type config, then a literal. For example, a
    /// null durationInS with a type DurationSeconds of 5 gives 5, and with no type config it gives
    /// 2.
    /// </summary>
    private void InitializeFromConfig(string? message = null, int? durationInS = null)
    {
        // With no config, the field defaults stay in place, so DurationInS remains 3 rather than
        // the fallback of 2.
        if (ToastConfig == null) return;

        // Récupérer la configuration pour le type de toast spécifié
        _ToastTypeConfig = ToastConfig.GetToastConfig(ToastType);

        // Propriétés du body panel
        ToastWidth = ToastConfig.BodyPanel?.Width ?? 400;
        ToastHeight = ToastConfig.BodyPanel?.Height ?? 120;
        // The radius is parsed from a string, and any missing or non-integer value gives 20. For
        // example, "12" gives 12 and "12.5" gives 20.
        CornerRadius = int.TryParse(ToastConfig.BodyPanel?.CornerRadius, out var r) ? r : 20;
        BackColor = ToastConfig.BodyPanel?.BackColor ?? "#28A745";

        // Utiliser le message du type ou le message fourni
        Message = message ?? _ToastTypeConfig?.Message?.Text ?? "Produit ajouté";

        // Durée fournie, sinon celle de la config du type
        DurationInS = durationInS ?? _ToastTypeConfig?.DurationSeconds ?? 2;

        // Propriétés du message
        TextColor = _ToastTypeConfig?.Message?.ForeColor ?? "White";
        FontSize = _ToastTypeConfig?.Message?.FontSize ?? 24;
    }


    /// <summary>
    /// Returns only after Dismiss completes _TaskCompletionSource, which happens when no close
    /// callback is set.
    /// </summary>
    public async Task<bool> ShowAsync(string message,int durationInS)
    {
        _TaskCompletionSource = new TaskCompletionSource<bool>();
        _IsDismissed = false;

        // Configurer le message
        Message = message;
        DurationInS = durationInS;

        // Démarrer le compte à rebours
        StartDismissTimer(); 

        // Attendre que le toast soit fermé
        return await _TaskCompletionSource.Task;
    }

    /// <summary>
    /// The delay only waits. Closing is done by the timer through Dismiss, not when this method
    /// returns.
    /// </summary>
    private async Task ShowAutoAsync(string message, int durationInS)
    {
        _IsDismissed = false;
        Message = message;
        DurationInS = durationInS;

        // Démarrer le compte à rebours
        StartDismissTimer();

        // Attendre la durée avant la fermeture automatique
        await Task.Delay(durationInS * 1000);
    }

    private void StartDismissTimer()
    {
        // Annuler le timer précédent s'il existe
        if (_DismissTimer != null)
        {
            _DismissTimer.Stop();
            _DismissTimer.Dispose();
        }

        // Converts seconds to milliseconds, so 3 becomes 3000. System.Timers.Timer needs a
        // positive interval, so DurationInS must be at least 1.
        var DurInMs = DurationInS * 1000;
        // With AutoReset off, the timer fires once per show.
        _DismissTimer = new System.Timers.Timer(DurInMs)
        {
            AutoReset = false
        };

        _DismissTimer.Elapsed += (s, e) =>
        {
            // Elapsed is raised on a pool thread, so Dismiss is posted to the main thread because
            // it changes state bound to the view and runs the callback.
            MainThread.BeginInvokeOnMainThread(() => Dismiss(autoClose: true));
        };

        _DismissTimer.Start();
    }

    [RelayCommand]
    private void Dismiss(bool autoClose=false)
    {
        // A repeated call after the first dismissal does nothing.
        if (_IsDismissed)
            return;

        _IsDismissed = true;

        // Annuler le timer
        if (_DismissTimer != null)
        {
            _DismissTimer.Stop();
            _DismissTimer.Dispose();
            _DismissTimer = null;
        }

        // A close callback takes precedence, so in that case ShowAsync's task is not completed
        // here.
        if (_CloseCallback != null)
        {
            _CloseCallback();
        }
        else
        {
            _TaskCompletionSource?.TrySetResult(true);
        }
    }
}
