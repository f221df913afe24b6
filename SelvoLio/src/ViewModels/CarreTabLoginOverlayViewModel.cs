/*
 * View model for a login and pairing overlay that sets how the app reaches its API, either by
 * scanning a QR, by showing a QR for a remote pairing, or by manual entry. The constructor loads
 * stored settings and picks a starting connection mode. The camera path runs Scan, then
 * OnCodeScannedAsync, then ConfirmSwitchAsync and DevicePairingService.PairAsync. The remote path
 * runs StartBoPairing, then a KioskPairingListener, then ApplyRemoteQrAsync. Both paths share the
 * _IsPairing flag and _PairingCancellation. Success goes through Complete and ends with
 * _Callback(true); Cancel and declined switches send false.
 */
using SelvoLio.Views;
using SelvoLio.Services;
using Brimera.ApplicationObjects;
using Brimera.Objects.UIConfig;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;

namespace SelvoLio.ViewModels;

public partial class CarreTabLoginOverlayViewModel : BaseViewModel, IQrScanSource
{
    private readonly ViewModelService _ViewModelService;
    /// <summary>
    /// Receives true once a connection was saved or a pairing succeeded, and false on cancel or on
    /// a declined establishment switch.
    /// </summary>
    private readonly Action<bool?> _Callback;
    /// <summary>
    /// When set, manual entry is refused by Valid, local connection and remote pairing are hidden,
    /// and the flag is passed on to PairAsync.
    /// </summary>
    private readonly bool _LocalPairingOnly;
    /// <summary>
    /// When set, the constructor does not start the built-in camera scan, even in a pairing window.
    /// </summary>
    private readonly bool _NativeScanOverlay;

    /// <summary>
    /// Exposes the command generated from Scan to IQrScanSource, so a scanner view can toggle
    /// scanning without knowing this class.
    /// </summary>
    System.Windows.Input.ICommand IQrScanSource.ScanCommand => ScanCommand;

    private ViewModelService ViewModelService => _ViewModelService;

    public ColorPalette ColorPalette { get; }

    public CarreTabLoginOverlayViewModel(
        ViewModelService viewModelService,
        string title,
        string message,
        EApiConnectionMode? apiConnectionMode,
        Action<bool?> callback,
        ColorPalette? colorPalette = null,
        bool startScanning = false,
        bool localPairingOnly = false,
        bool nativeScanOverlay = false)
    {
        _ViewModelService = viewModelService;
        _NativeScanOverlay = nativeScanOverlay;
        _Callback = callback;
        _LocalPairingOnly = localPairingOnly;
        // Falls back to the app's current palette, and every overlay this class opens reuses it.
        ColorPalette = colorPalette ?? AppPalette.Current;

        _Title = title;
        _Message = message;

        // Fills the generated properties' backing fields straight from stored settings, so nothing
        // is raised while the object is built.
        _WebApiUser = ViewModelService.SecureSettingsService.WebApiUser;
        _WebApiPassword = ViewModelService.SecureSettingsService.WebApiPassword;
        _WebApiSvrIndex = ViewModelService.SettingsService.WebApiSvrIndex;
        _WebApiPosId = ViewModelService.SettingsService.WebApiPosId;
        // An explicit mode passed by the caller takes precedence over the stored one. Peltarix and
        // first setup may still override it below.
        _ApiConnectionMode = apiConnectionMode ?? (EApiConnectionMode)ViewModelService.SettingsService.ApiConnectionMode;
        // The mode overrides below run in order and the last one that applies wins: first the
        // Peltarix flag, then first setup, then the pairing window. For example, a pairing window
        // on a Peltarix device ends in RemoteSQLLocalApi even if first setup had picked local.
        if (SystemConfig.IsPeltarix)
        {
            // Une tablette éger déjà configurée se connecte à son hôte CarréPOS.
            _ApiConnectionMode = EApiConnectionMode.RemoteSQLLocalApi;
        }

        _RenriLiaIp = ViewModelService.SettingsService.RenriLiaIp;
        _ServerSecretKey = ViewModelService.SecureSettingsService.ServerSecretKey;

        // Au premier démarrage, une tablette CarréTab non appariée ouvre directement sur son appairage.
        IsInitialSetup = DeviceInfo.Platform == DevicePlatform.Android
                         && SystemConfig.IsCarreTab
                         && string.IsNullOrEmpty(_RenriLiaIp)
                         && string.IsNullOrEmpty(ViewModelService.SettingsService.PosMachineId)
                         && !ViewModelService.ServiceProvider.GetRequiredService<TechnicalServices.HubPairingService>().IsPaired;
        // Assigns the field rather than the property, so OnApiConnectionModeChanged does not run
        // during construction.
        if (IsInitialSetup) _ApiConnectionMode = EApiConnectionMode.LocalSQLLocalApi;

        if (startScanning && DeviceInfo.Platform == DevicePlatform.Android)
        {
            // Fenêtre d'appairage dédiée : c'est elle qui scanne son QR.
            IsPairing = true;
            // In pairing mode, an Peltarix device connects to its host; any other device uses local
            // mode.
            _ApiConnectionMode = SystemConfig.IsPeltarix ? EApiConnectionMode.RemoteSQLLocalApi : EApiConnectionMode.LocalSQLLocalApi;
            // Avec l'overlay natif, ne pas ouvrir d'aperçu caméra intégré ici.
            if (!_NativeScanOverlay)
                StartScanning();
        }
    }

    /// <summary>Lance un scan QR sur le thread principal.</summary>
    public void StartScanning()
    {
        // Queued on the main thread because the command updates bound properties and may request
        // camera permission. The command runs later, after the constructor has returned.
        MainThread.BeginInvokeOnMainThread(() => ScanCommand.Execute(null));
    }

    /// <summary>Fenêtre ouverte pour l'appairage par QR (Android).</summary>
    public bool IsPairing { get; }

    /// <summary>Premier démarrage CarréTab : appairage mis en avant dès l'ouverture (la saisie manuelle reste en repli).</summary>
    public bool IsInitialSetup { get; }

    public bool IsScanAvailable => false;

    public bool IsPeltarixActivation => SystemConfig.IsPeltarix;

    public string PeltarixStatusText
    {
        get
        {
            // Resolved on each read, so the text follows the current pairing state and store name
            // rather than a cached one.
            var hub = ViewModelService.ServiceProvider.GetRequiredService<TechnicalServices.HubPairingService>();
            return IsFrench
                ? (hub.IsPaired
                    ? $"Cet appareil est activé{(string.IsNullOrWhiteSpace(hub.StoreName) ? string.Empty : $" ({hub.StoreName})")}. Scanner un nouveau QR d'activation remplace cet appairage."
                    : "Scannez le QR d'activation reçu par courrier de la part d'QuaraNix.")
                : (hub.IsPaired
                    ? $"This device is activated{(string.IsNullOrWhiteSpace(hub.StoreName) ? string.Empty : $" ({hub.StoreName})")}. Scanning a new activation QR replaces this pairing."
                    : "Scan the activation QR you received by e-mail from QuaraNix.");
        }
    }

    /// <summary>
    /// Manual entry is always hidden on an Peltarix device. During first setup in local mode it appears
    /// only once expanded.
    /// </summary>
    public bool IsManualConnectionVisible =>
        !IsPeltarixActivation && (!IsInitialSetup || IsManualConnectionExpanded || !IsLocalMode);

    /// <summary>
    /// Compares only the two-letter language, so every French regional culture gets the French
    /// texts.
    /// </summary>
    private static bool IsFrench => System.Globalization.CultureInfo.CurrentUICulture.TwoLetterISOLanguageName == "fr";

    public string ManualConnectionButtonText =>
        IsFrench
            ? (IsManualConnectionExpanded ? "Masquer la saisie manuelle" : "Saisie manuelle")
            : (IsManualConnectionExpanded ? "Hide manual entry" : "Manual entry");

    public string CashRegisterIpText => IsFrench ? "Ip CarréPOS" : "CarréPOS IP";
    public string ServerSecretKeyText => IsFrench ? "Clé secrète serveur" : "Server secret key";
    public string ShowServerSecretKeyText => IsFrench ? "Afficher la clé secrète" : "Show secret key";
    public string ScanButtonText
    {
        get
        {
            var fr = System.Globalization.CultureInfo.CurrentUICulture.TwoLetterISOLanguageName == "fr";
            if (IsScanning)
                return fr ? "Arrêter le scan" : "Stop scanning";
            return fr
                ? (IsPeltarixActivation ? "Scanner le QR d'activation" : "Scanner le QR de la caisse")
                : (IsPeltarixActivation ? "Scan the activation QR" : "Scan the cash register QR");
        }
    }
    public bool IsLocalConnexionAvailable => SystemConfig.IsLocalConnexionAvailable && !_LocalPairingOnly;
    public bool IsLocalMode => ApiConnectionMode == EApiConnectionMode.LocalSQLLocalApi;
    public bool IsWebApiMode => ApiConnectionMode == EApiConnectionMode.RemoteSQLLocalWebApi;

    [RelayCommand]
    private void ToggleManualConnection() => IsManualConnectionExpanded = !IsManualConnectionExpanded;

    public bool IsServerSecretKeyMasked => !IsServerSecretKeyClearText;

    public bool IsPasswordMasked => !IsPasswordClearText;

    [RelayCommand]
    private void Options()
    {
        OptionsVisible = !OptionsVisible;
    }

    [RelayCommand]
    private void SelectRenriLiaIp()
    {
        // Each Select command opens the on-screen keyboard seeded with the current value. It
        // writes back only when the dialog returns true with a non-null value, so cancelling keeps
        // the old value.
        ViewModelService.ShowKeyboardOverlayAsync(
            CashRegisterIpText,
            IsFrench ? "Entrer l'IP de la caisse serveur" : "Enter the cash register server IP",
            RenriLiaIp,
            false,
            (dialogResult, value) =>
            {
                if (dialogResult == true && value != null) RenriLiaIp = value;
            },
            ColorPalette);
    }

    [RelayCommand]
    private void SelectServerSecretKey()
    {
        // The masking argument follows the clear-text toggle, so the keyboard hides the key unless
        // the user chose to show it.
        ViewModelService.ShowKeyboardOverlayAsync(
            ServerSecretKeyText,
            IsFrench ? "Entrer la clé secrète caisse serveur" : "Enter the cash register server secret key",
            ServerSecretKey,
            !IsServerSecretKeyClearText,
            (dialogResult, value) =>
            {
                if (dialogResult == true && value != null) ServerSecretKey = value;
            },
            ColorPalette);
    }

    [RelayCommand]
    private void SelectWebApiUser()
    {
        ViewModelService.ShowKeyboardOverlayAsync(
            "Identifiant",
            null,
            WebApiUser,
            false,
            (dialogResult, value) =>
            {
                if (dialogResult == true && value != null) WebApiUser = value;
            },
            ColorPalette);
    }

    [RelayCommand]
    private void SelectWebApiPosId()
    {
        ViewModelService.ShowKeyboardOverlayAsync(
            "PosId",
            null,
            WebApiPosId,
            false,
            (dialogResult, value) =>
            {
                if (dialogResult == true && value != null) WebApiPosId = value;
            },
            ColorPalette);
    }

    [RelayCommand]
    private void SelectWebApiPassword()
    {
        ViewModelService.ShowKeyboardOverlayAsync(
            "Mot de passe",
            null,
            WebApiPassword,
            !IsPasswordClearText,
            (dialogResult, value) =>
            {
                if (dialogResult == true && value != null) WebApiPassword = value;
            },
            ColorPalette);
    }

    /// <summary>
    /// SuperKiosk can only use the web API, and a Peltarix device can only use RemoteSQLLocalApi.
    /// Every other profile gets the standard list.
    /// </summary>
    public IReadOnlyList<EApiConnectionMode> ApiConnectionModes =>
        SystemConfig.AppProfil == AppProfil.SuperKiosk
            ? [EApiConnectionMode.RemoteSQLLocalWebApi]
            : SystemConfig.IsPeltarix ? [EApiConnectionMode.RemoteSQLLocalApi] : GetStandardApiConnectionModes();

    private IReadOnlyList<EApiConnectionMode> GetStandardApiConnectionModes()
    {
        var modes = new List<EApiConnectionMode> { EApiConnectionMode.LocalSQLLocalApi };

        // The web API mode is offered only in dev mode, and never on SuperTab.
        if (SystemConfig.AppProfil != AppProfil.SuperTab && SystemConfig.IsDevMode)
            modes.Add(EApiConnectionMode.RemoteSQLLocalWebApi);

        // Appends the current mode when it is not already listed, so the choice overlay can still
        // show the active selection. Example: SuperTab in dev mode currently on RemoteSQLLocalApi
        // gets [LocalSQLLocalApi, RemoteSQLLocalApi].
        if (!modes.Contains(ApiConnectionMode))
            modes.Add(ApiConnectionMode);

        return modes;
    }

    [RelayCommand]
    private void SelectApiConnectionMode()
    {
        OptionsVisible = false;
        // Tag carries the enum itself, so the callback can read it back with a type pattern
        // instead of parsing the name in Value.
        var modes = ApiConnectionModes.Select(mode => new ChoiceItem
        {
            Value = mode.ToString(),
            Name = mode.GetDisplayName(),
            Tag = mode
        }).ToList();

        ViewModelService.ShowChoiceOverlayAsync(
            "Mode connexion Api",
            "Sélectionnez le mode de connexion à l'API",
            ApiConnectionMode.ToString(),
            modes,
            columnCount: 1,
            (dialogResult, choice) =>
            {
                // Setting the property, not the field, raises the mode notifications and
                // OnApiConnectionModeChanged, which stops scanning and remote pairing when the new
                // mode is not local.
                if (dialogResult == true && choice?.Tag is EApiConnectionMode mode) ApiConnectionMode = mode;
            },
            ColorPalette);
    }

    [RelayCommand]
    private async Task Scan()
    {
        // Ignored while a scanned or remote code is still being processed, so the camera cannot
        // restart in the middle of a pairing.
        if (Volatile.Read(ref _IsPairing) != 0) return;

        PairingError = null;
        // The command works as a toggle: a second tap stops a scan that is running.
        if (IsScanning)
        {
            IsScanning = false;
            return;
        }

        // If permission is not granted, the error is shown and IsScanning stays false, so no
        // camera preview opens.
        if (await Permissions.RequestAsync<Permissions.Camera>() != PermissionStatus.Granted)
        {
            PairingError = System.Globalization.CultureInfo.CurrentUICulture.TwoLetterISOLanguageName == "fr"
                ? "Accès à la caméra refusé. Autoriser la caméra pour scanner le QR."
                : "Camera access denied. Allow camera access to scan the QR.";
            return;
        }
        IsScanning = true;
    }

    /// <summary>
    /// Appelé à chaque lecture de QR. Une seule lecture est traitée à la fois : le scan s'arrête,
    /// le changement d'établissement est confirmé puis l'appareil s'appaire.
    /// </summary>
    public async Task OnCodeScannedAsync(string code)
    {
        // Only reads that arrive while scanning are handled. The atomic exchange claims the flag,
        // so a second code read before the first finishes is dropped. When the first check fails,
        // the flag is never claimed, so the finally block is not reached.
        if (!IsScanning || Interlocked.Exchange(ref _IsPairing, 1) == 1) return;
        using var cancellation = new CancellationTokenSource();
        // Published so that Valid and Cancel can abort this pairing while it waits on confirmation
        // or on the network.
        _PairingCancellation = cancellation;
        try
        {
        // Stops the camera at once, so further reads are not delivered during confirmation.
        IsScanning = false;
        if (!await ConfirmSwitchAsync(code))
        {
            // A declined switch closes the overlay with false and leaves the settings untouched.
            _Callback(false);
            return;
        }
        // Checked again after each await, because Cancel may have closed the overlay meanwhile.
        // Without this check, a late success would still call Complete.
        cancellation.Token.ThrowIfCancellationRequested();

        var result = await ViewModelService.ServiceProvider.GetRequiredService<TechnicalServices.DevicePairingService>()
            .PairAsync(code, SystemConfig.IsDevMode, cancellation.Token, _LocalPairingOnly);
        cancellation.Token.ThrowIfCancellationRequested();
        if (result.IsSuccess)
        {
            ViewModelService.ShowPopupAsync(result.Data!, 2000);
            Complete();
        }
        else
        {
            // On failure the error is shown and scanning stays off. The user has to tap scan again
            // to retry.
            PairingError = result.ErrorMessage;
        }
        }
        catch (OperationCanceledException) when (cancellation.IsCancellationRequested)
        {
        }
        finally
        {
            _PairingCancellation = null;
            // Released in every outcome, so the next scan or remote pairing can claim the flag.
            Interlocked.Exchange(ref _IsPairing, 0);
        }
    }

    private async Task<bool> ConfirmSwitchAsync(string code)
    {
        var settings = ViewModelService.SettingsService;
        var target = ViewModelService.ServiceProvider.GetRequiredService<TechnicalServices.DevicePairingService>()
            .Describe(code);
        // No confirmation is asked when the code cannot be described (PairAsync then reports the
        // error), when the device has neither a machine name nor a RenriLiaIp, or when the target
        // establishment is the current one.
        if (target == null ||
            (string.IsNullOrWhiteSpace(settings.PosMachineName) && string.IsNullOrWhiteSpace(settings.RenriLiaIp)) ||
            Services.EstablishmentOrigin.IsSame(target.Establishment))
            return true;

        // Both sides are shown as parts joined by " · ". The current side is business name and
        // site, with "—" for a missing site. The incoming side is mode, host and machine, and the
        // machine part is dropped when empty.
        var currentSite = string.IsNullOrWhiteSpace(settings.PosMachineName) ? "—" : settings.PosMachineName;
        var current = ViewModelService.ServiceProvider.GetRequiredService<MainViewModel>()
            .BusinessDisplayName + " · " + currentSite;
        var machine = target.Machine is { Length: > 0 } ? " · " + target.Machine : string.Empty;
        var incoming = target.Mode.GetDisplayName() + " · " + target.Host + machine;
        var confirmed = await ViewModelService.ShowMessageBoxOverlayAsync(
            MessageBoxType.Confirm,
            IsFrench ? "Changer d'établissement ?" : "Switch establishment?",
            IsFrench
                ? $"Cet appareil est relié à {current}. Il sera relié à {incoming}. Rien n'est modifié si vous refusez."
                : $"This device is linked to {current}. It will be linked to {incoming}. Nothing is changed if you decline.",
            null,
            IsFrench ? "Changer pour " + (target.Machine ?? target.Host) : "Switch to " + (target.Machine ?? target.Host),
            IsFrench ? "Annuler : garder " + currentSite : "Cancel: keep " + currentSite,
            ColorPalette);
        // Only an explicit true confirms. A dismissed dialog that returns null counts as a
        // refusal.
        if (confirmed == true) return true;

        ViewModelService.ShowPopupAsync(
            IsFrench ? "Appareil inchangé : " + current : "Device unchanged: " + current);
        return false;
    }

    /// <summary>
    /// Remote pairing is offered only on SuperTab in local mode, and never in local-pairing-only
    /// mode.
    /// </summary>
    public bool IsBoPairingAvailable =>
        SystemConfig.AppProfil == AppProfil.SuperTab
        && IsLocalMode
        && !_LocalPairingOnly;

    public string BoPairingButtonText =>
        IsFrench ? "Appairer depuis CarreBO" : "Pair from CarreBO";

    public string BoPairingHintText => IsFrench
        ? "Dans CarreBO : Gestionnaire des bornes, Options, Associer une borne par QR. Le téléphone, la borne et la caisse doivent être sur le même réseau Wi-Fi."
        : "In CarreBO: Kiosk manager, Options, Pair a kiosk by QR. The phone, the kiosk and the cash register must be on the same Wi-Fi network.";

    public string BoPairingStopText => IsFrench ? "Arrêter l'appairage" : "Stop pairing";

    /// <summary>
    /// Derived from the QR image, so clearing the image in StopBoPairing is enough to leave the
    /// active state.
    /// </summary>
    public bool IsBoPairingActive => BoPairingQrImage != null;

    [ObservableProperty, NotifyPropertyChangedFor(nameof(IsBoPairingActive))]
    private string? _BoPairingQrImage;

    [ObservableProperty]
    private string? _BoPairingCountdown;

    private Services.KioskPairingListener? _BoListener;

    [RelayCommand]
    private void StartBoPairing()
    {
        // Only one listener at a time. A second tap while one is listening does nothing.
        if (_BoListener != null) return;
        PairingError = null;
        var listener = Services.KioskPairingListener.Start(ApplyRemoteQrAsync);
        // Start gives null when there is no usable local network. The error is shown and no
        // listener is kept.
        if (listener == null)
        {
            PairingError = IsFrench
                ? "Aucun réseau local : brancher la borne au Wi-Fi ou à l'Ethernet."
                : "No local network: connect the kiosk to Wi-Fi or Ethernet.";
            return;
        }
        _BoListener = listener;

        // Renders the listener's QR text as a PNG at 8 pixels per module and embeds it as a base64
        // data URI that an image binding can display.
        var png = ViewModelService.ServiceProvider.GetRequiredService<Brimera.TechnicalServices.IQrCodeGenerator>()
            .GeneratePng(listener.QrText, pixelsPerModule: 8);
        BoPairingQrImage = "data:image/png;base64," + Convert.ToBase64String(png);
        // Started without awaiting; the countdown loop runs on its own until the listener
        // completes.
        _ = RunBoCountdownAsync(listener);
    }

    [RelayCommand]
    private void StopBoPairing()
    {
        // Safe to call when idle. It also clears the countdown text and, through the image,
        // IsBoPairingActive.
        _BoListener?.Dispose();
        _BoListener = null;
        BoPairingQrImage = null;
        BoPairingCountdown = null;
    }

    private async Task RunBoCountdownAsync(Services.KioskPairingListener listener)
    {
        var address = $"{listener.Address}:{listener.Port}";
        while (!listener.Completed.IsCompleted)
        {
            var remaining = listener.ExpiresUtc - DateTime.UtcNow;
            // Example: 125 seconds left gives TotalMinutes of about 2.08, cut to 2, and a Seconds
            // component of 5, so the text reads "Valid for 2:05" followed by address and port.
            // Once past expiry both parts show 0.
            BoPairingCountdown = $"{(IsFrench ? "Valable encore" : "Valid for")} {Math.Max(0, (int)remaining.TotalMinutes)}:{Math.Max(0, remaining.Seconds):00} · {address}";
            // Wakes each second to refresh the text, or at once when the listener completes.
            await Task.WhenAny(listener.Completed, Task.Delay(1000));
        }
        // Only tears down when this listener is still the current one, so an old loop cannot stop
        // a listener started after it.
        if (ReferenceEquals(_BoListener, listener)) StopBoPairing();
    }

    /// <summary>
    /// Runs for each code the listener receives. The result it returns goes back to the listener.
    /// </summary>
    private async Task<Brimera.TechnicalServices.ApiResult<string>> ApplyRemoteQrAsync(string code)
    {
        var pairingService = ViewModelService.ServiceProvider.GetRequiredService<TechnicalServices.DevicePairingService>();
        var target = pairingService.Describe(code);
        // Rejects any code that does not describe a local-mode register before touching the shared
        // flag.
        if (target == null || target.Mode != EApiConnectionMode.LocalSQLLocalApi)
            return Brimera.TechnicalServices.ApiResult<string>.Failure(
                IsFrench ? "QR de la caisse attendu." : "Cash register QR expected.");
        // Shares the _IsPairing flag with OnCodeScannedAsync, so a camera pairing and a remote
        // pairing never run at the same time. The second one fails at once.
        if (Interlocked.Exchange(ref _IsPairing, 1) == 1)
            return Brimera.TechnicalServices.ApiResult<string>.Failure(
                IsFrench ? "Un appairage est déjà en cours sur la borne." : "A pairing is already in progress on the kiosk.");

        using var cancellation = new CancellationTokenSource();
        _PairingCancellation = cancellation;
        try
        {
            // The same switch confirmation shows on this device, so a remote request cannot
            // silently move the device to another establishment.
            if (!await ConfirmSwitchAsync(code))
                return Brimera.TechnicalServices.ApiResult<string>.Failure(
                    IsFrench ? "Appairage refusé sur la borne." : "Pairing declined on the kiosk.");
            var result = await pairingService.PairAsync(
                code,
                SystemConfig.IsDevMode,
                cancellation.Token,
                _LocalPairingOnly);
            cancellation.Token.ThrowIfCancellationRequested();
            if (result.IsSuccess)
            {
                ViewModelService.ShowPopupAsync(result.Data!, 2000);
                Complete();
                return result;
            }

            PairingError = result.ErrorMessage;
            return result;
        }
        catch (OperationCanceledException) when (cancellation.IsCancellationRequested)
        {
            return Brimera.TechnicalServices.ApiResult<string>.Failure(
                IsFrench ? "Appairage annulé sur la borne." : "Pairing cancelled on the kiosk.");
        }
        finally
        {
            _PairingCancellation = null;
            Interlocked.Exchange(ref _IsPairing, 0);
        }
    }

    [RelayCommand]
    private void Valid()
    {
        // A diagnostic window in local-pairing-only mode accepts only a scanned QR, so manual
        // values are never saved there.
        if (_LocalPairingOnly)
        {
            PairingError = System.Globalization.CultureInfo.CurrentUICulture.TwoLetterISOLanguageName == "fr"
                ? "Scanner le QR local de la caisse ; la saisie manuelle n'est pas utilisée par le diagnostic."
                : "Scan the local register QR; manual entry is not used by this diagnostic.";
            return;
        }

        // Aborts any pairing still running, so its result cannot overwrite the values saved below.
        _PairingCancellation?.Cancel();
        ViewModelService.SettingsService.RenriLiaIp = RenriLiaIp ?? string.Empty;
        // Each chained assignment writes the persistent setting and the live BusinessContext value
        // together. A null RenriLiaIp is stored as an empty string.
        BusinessContext.Current.WebApiUserName = ViewModelService.SecureSettingsService.WebApiUser = WebApiUser;
        BusinessContext.Current.WebApiPassword = ViewModelService.SecureSettingsService.WebApiPassword = WebApiPassword;
        BusinessContext.Current.WebApiSvrIndex = ViewModelService.SettingsService.WebApiSvrIndex = WebApiSvrIndex;
        BusinessContext.Current.WebApiPosId = ViewModelService.SettingsService.WebApiPosId = WebApiPosId;
        BusinessContext.Current.ApiConnectionMode = ApiConnectionMode;
        // Stored as an int, matching the cast the constructor uses when it reads the setting back.
        ViewModelService.SettingsService.ApiConnectionMode = (int)ApiConnectionMode;
        BusinessContext.Current.ServerSecretKey = ViewModelService.SecureSettingsService.ServerSecretKey = ServerSecretKey;

        Complete();
    }

    /// <summary>
    /// Shared by Valid and both pairing paths: it stops the camera and the listener, then clears
    /// image jobs bound to the previous shop.
    /// </summary>
    private void Complete()
    {
        IsScanning = false;
        StopBoPairing();
        // Les traitements d'images en cours sont rattachés à l'ancienne boutique : ils sont interrompus.
        if (ViewModelService.ImageJobService.HasRunningJob)
        {
            ViewModelService.ImageJobService.CancelAll("reconnexion");
            ViewModelService.ShowPopupAsync("Traitement des images interrompu par la reconnexion.", 2000);
        }
        // Drops the API token, so the next request authenticates against the new connection
        // settings.
        ViewModelService.ApiRequestProvider.ResetToken();
        _Callback.Invoke(true);
    }

    [RelayCommand]
    private void Cancel()
    {
        // Cancelling first makes a running pairing drop its result instead of completing after the
        // overlay has closed.
        _PairingCancellation?.Cancel();
        IsScanning = false;
        StopBoPairing();
        _Callback.Invoke(false);
    }

    [ObservableProperty]
    private string _Title = null!;

    [ObservableProperty]
    private string _Message = null!;

    [ObservableProperty]
    private string _RenriLiaIp = null!;

    [ObservableProperty]
    private string _ServerSecretKey = null!;

    [ObservableProperty]
    private string _WebApiUser = null!;

    [ObservableProperty]
    private string _WebApiPassword = null!;

    [ObservableProperty]
    private string _WebApiPosId = null!;

    [ObservableProperty]
    private int _WebApiSvrIndex;

    /// <summary>
    /// A mode change refreshes every property that depends on the mode.
    /// </summary>
    [ObservableProperty]
    [NotifyPropertyChangedFor(nameof(IsLocalMode))]
    [NotifyPropertyChangedFor(nameof(IsWebApiMode))]
    [NotifyPropertyChangedFor(nameof(IsManualConnectionVisible))]
    [NotifyPropertyChangedFor(nameof(IsBoPairingAvailable))]
    private EApiConnectionMode _ApiConnectionMode;

    /// <summary>
    /// Camera and remote pairing both target a local register, so leaving local mode stops both.
    /// </summary>
    partial void OnApiConnectionModeChanged(EApiConnectionMode value)
    {
        if (value != EApiConnectionMode.LocalSQLLocalApi)
        {
            IsScanning = false;
            StopBoPairing();
        }
    }

    [ObservableProperty]
    [NotifyPropertyChangedFor(nameof(IsManualConnectionVisible))]
    [NotifyPropertyChangedFor(nameof(ManualConnectionButtonText))]
    private bool _IsManualConnectionExpanded = false;

    [ObservableProperty]
    [NotifyPropertyChangedFor(nameof(IsServerSecretKeyMasked))]
    private bool _IsServerSecretKeyClearText = false;

    [ObservableProperty]
    [NotifyPropertyChangedFor(nameof(IsPasswordMasked))]
    private bool _IsPasswordClearText = false;

    [ObservableProperty]
    private bool _OptionsVisible = false;

    [ObservableProperty]
    [NotifyPropertyChangedFor(nameof(ScanButtonText))]
    private bool _IsScanning = false;

    partial void OnIsScanningChanged(bool value)
    {
    }

    [ObservableProperty]
    private string? _PairingError;

    // 0 = libre, 1 = une lecture est en cours de traitement (see OnCodeScannedAsync)
    private int _IsPairing;
    /// <summary>
    /// Non-null only while a pairing runs, and cleared in that pairing's finally block.
    /// </summary>
    private CancellationTokenSource? _PairingCancellation;
}
