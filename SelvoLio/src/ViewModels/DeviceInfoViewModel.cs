using System;
using System.Threading.Tasks;
using Microsoft.Maui.Controls;
using Brimera.Objects;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Devices;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;

namespace SelvoLio.ViewModels
{
    [QueryProperty("Info", "Info")]
    public partial class DeviceInfoViewModel : BaseBusinessPageViewModel
    {
        /// <summary>
        /// All the state here comes from the Info query parameter given at navigation.
        /// </summary>
        public DeviceInfoViewModel(SelvoLio.Views.ViewModelService viewModelService) : base(viewModelService)
        {
     }

        [ObservableProperty]
        MainDeviceInfo _info;

        [ObservableProperty]
        [NotifyPropertyChangedFor(nameof(IsUpToDate))]
        bool _hasPendingUpdate;

        [ObservableProperty]
        string _pendingUpdateVersion = string.Empty;

        [ObservableProperty]
        [NotifyPropertyChangedFor(nameof(IsUpToDate))]
        bool _isCheckingUpdate;

        /// <summary>
        /// Vrai quand l'hôte sait rechercher une mise à jour.
        /// </summary>
        public bool IsUpdateSupported => Info?.CheckForUpdateAsync is not null;

        /// <summary>
        /// Vrai quand aucune mise à jour n'est en attente et qu'aucune recherche n'est en cours.
        /// </summary>
        public bool IsUpToDate => IsUpdateSupported && !IsCheckingUpdate && !HasPendingUpdate;

        [ObservableProperty]
        bool _isUpdateCheckFailed;

        public bool IsAutostartSupported => Info?.ToggleAutostartCommand is not null;

        /// <summary>
        /// Always false in this code, so raising it after dev mode turns on never changes the
        /// result.
        /// </summary>
        public bool IsPairByQrVisible => false;

        /// <summary>
        /// Masqué une fois le mode développeur activé.
        /// </summary>
        public bool IsDevModeEntryVisible => !Brimera.ApplicationObjects.SystemConfig.IsDevMode;

        public bool AutostartEnabled => Info?.GetAutostartEnabled?.Invoke() ?? false;

        public string EstablishmentName => Info?.GetEstablishmentName?.Invoke() ?? string.Empty;

        public string LicenceInfo => Info?.GetLicenceInfo?.Invoke() ?? string.Empty;

        [ObservableProperty]
        [NotifyPropertyChangedFor(nameof(IsConnected))]
        EServerLink _serverLink;

        [ObservableProperty]
        string _serverVersion;

        /// <summary>
        /// Instant depuis lequel le serveur est injoignable, ou null tant qu'il ne l'est pas.
        /// Permet de distinguer un blocage ancien (poste injoignable depuis le matin) d'une
        /// réapparition toute récente.
        /// </summary>
        [ObservableProperty]
        DateTime? _unreachableSince;

        public bool IsConnected => ServerLink == EServerLink.Connected;

        /// <summary>
        /// Sonde complète du serveur (santé + version) — pas seulement un ping, afin de
        /// confirmer que le RenriLia répond réellement et de pouvoir afficher sa version.
        /// </summary>
        async Task CheckServerAsync()
        {
            // Show the checking state before awaiting, so the page never keeps showing a stale
            // link state while a probe runs.
            ServerLink = EServerLink.Checking;

            var diag = Microsoft.Maui.IPlatformApplication.Current
                ?.Services.GetService<SelvoLio.Services.INetworkDiagnosticService>();
            // Without the diagnostic service, the probe result counts as unreachable, so the page
            // still settles on a definite link state.
            var probe = diag is not null
                ? await diag.ProbeServerAsync()
                : new SelvoLio.Services.ServerProbe(false, null, true, null, null, null);

            if (probe.IsReachable)
            {
                // Clear the unreachable time on success so that the next outage starts a new
                // count.
                UnreachableSince = null;
                ServerVersion = probe.Version;
                ServerLink = EServerLink.Connected;
            }
            else
            {
                // Keep the first failure time across repeated failed probes, so the value shows
                // how long the server has been unreachable, not when it was last checked.
                UnreachableSince ??= DateTime.Now;
                ServerVersion = null;
                ServerLink = EServerLink.Unreachable;
            }
        }

        public string TerminalName => Brimera.ApplicationObjects.SystemConfig.MachineName;

        public string LocalIp => Brimera.ApplicationObjects.SystemConfig.LocalIp;

        public string RenriLiaIp => ViewModelService.SettingsService.RenriLiaIp;

        /// <summary>
        /// La déconnexion n'a de sens que s'il existe un établissement à oublier.
        /// </summary>
        public bool IsDisconnectAvailable => Info?.DisconnectCommand is not null
            && (!string.IsNullOrWhiteSpace(RenriLiaIp)
                || !string.IsNullOrWhiteSpace(ViewModelService.SettingsService.PosMachineId)
                || SelvoLio.Services.EstablishmentOrigin.IsKnown);

        public string Application => $"{AppInfo.Current.Name} {AppInfo.Current.Version}";

        /// <summary>
        /// Configuration de build (Debug/Release).
        /// </summary>
        public string BuildConfiguration => SelvoLio.Services.BuildInfo.Configuration;

        public string SystemVersion => DeviceInfo.Current.VersionString;

        public override void Loaded()
        {
            // The task is not awaited, so navigation never waits for the update check.
            FireAndForget.Forget(LoadedAsync(), "Loaded");
        }

        private async Task LoadedAsync()
        {
			// Loaded can run again when the user comes back to the page. The server probe and
			// update check run only on the first load.
			if(IsLoaded)
				return;

            base.Loaded();

            // Sonde du serveur lancée en arrière-plan : la page s'affiche sans attendre.
            CheckServerAsync();

            await CheckUpdate();
        }

        [RelayCommand]
        private async Task CheckUpdate()
        {
            // The IsCheckingUpdate guard stops a second check from starting while the load check
            // is still running.
            if (Info?.CheckForUpdateAsync is null || IsCheckingUpdate)
                return;

            IsCheckingUpdate = true;
            try
            {
                var result = await Info.CheckForUpdateAsync();
                // The result holds three values in order: whether an update is pending, its
                // version, and whether the check failed.
                HasPendingUpdate = result.Item1;
                PendingUpdateVersion = result.Item2;
                IsUpdateCheckFailed = result.Item3;
            }
            finally
            {
                // Reset in finally so that a failed check never leaves IsUpToDate stuck at false.
                IsCheckingUpdate = false;
            }
        }

        [RelayCommand]
        private void ToggleAutostart()
        {
            Info?.ToggleAutostartCommand?.Execute(null);
            // The autostart state is read through a delegate, not stored, so the binding must be
            // told to read it again.
            OnPropertyChanged(nameof(AutostartEnabled));
        }

        [RelayCommand]
        private async Task GoBackward()
        {
            await ViewModelService.GoBackwardAsync();
        }

        /// <summary>
        /// Connexion : pendant l'opération, l'overlay de chargement prend le relais de la page.
        /// </summary>
        [RelayCommand]
        private Task Login()
        {
            return ConnectAsync(Info?.LoginCommand);
        }

        /// <summary>
        /// Appairage par QR code : même mécanisme que la connexion.
        /// </summary>
        [RelayCommand]
        private Task Pair()
        {
            return ConnectAsync(Info?.PairCommand);
        }

        /// <summary>
        /// Active le mode développeur, protégé par un code secret.
        /// </summary>
        [RelayCommand]
        private Task EnableDevMode()
        {
            return ViewModelService.ShowNumericOverlayAsync(
                "Mode développeur",
                "Entrez le code secret :",
                async (dialogResult, code) =>
                {
                    // A cancelled dialog or an empty entry does nothing and shows no message.
                    if (dialogResult != true || string.IsNullOrEmpty(code))
                        return;

                    if (code != 1221.ToString())
                    {
                        ViewModelService.ShowPopupAsync("Code incorrect");
                        return;
                    }

                    // Sets the flag in both the running config and the saved settings, so dev mode
                    // lasts past this session.
                    Brimera.ApplicationObjects.SystemConfig.IsDevMode = ViewModelService.SettingsService.IsDevMode = true;
                    ViewModelService.ShowPopupAsync("Mode développeur activé");
                    // Raised so that bindings read again the properties that depend on dev mode.
                    OnPropertyChanged(nameof(IsPairByQrVisible));
                    OnPropertyChanged(nameof(IsDevModeEntryVisible));
                });
        }

        /// <summary>
        /// Détache cet appareil de son établissement, puis relance le contrôle serveur pour
        /// rafraîchir le diagnostic.
        /// </summary>
        [RelayCommand]
        private async Task Disconnect()
        {
            if (Info?.DisconnectCommand is null)
                return;

            try
            {
                await Info.DisconnectCommand.ExecuteAsync(null);
            }
            finally
            {
                // Disconnect never sets IsBusy itself here. This clears any overlay turned on
                // through SetBusy while the command ran.
                IsBusy = false;
            }

            await RefreshAfterConnectionChangeAsync();
        }

        /// <summary>
        /// Suite logique d'un changement de connexion (connexion ou déconnexion) : les champs
        /// affichés dans le diagnostic (établissement, IP, terminal…) sont remis à jour, puis
        /// la sonde du serveur est relancée.
        /// </summary>
        private async Task RefreshAfterConnectionChangeAsync()
        {
            // Refresh before and after the probe: the first pass shows the new establishment
            // fields at once, and the second updates IsConnected once ServerLink is known.
            RefreshConnectionInfo();
            await CheckServerAsync();
            RefreshConnectionInfo();
        }

        private async Task ConnectAsync(IAsyncRelayCommand<Action> command)
        {
            if (command is null)
                return;

            try
            {
                // The command calls this action when it wants the overlay shown. The action
                // switches to the main thread because it may be called from another thread.
                await command.ExecuteAsync(() =>
                    MainThread.BeginInvokeOnMainThread(() =>
                    {
                        BusyMessage = SelvoLio.Views.PosHost.PadRes.Connecting;
                        IsBusy = true;
                    }));
            }
            finally
            {
                // Always clear the overlay, even if the command throws, so the page is never left
                // locked.
                IsBusy = false;
            }

            // This refresh runs only when the command ends without an exception.
            await RefreshAfterConnectionChangeAsync();
        }

        private void RefreshConnectionInfo()
        {
            OnPropertyChanged(nameof(EstablishmentName));
            OnPropertyChanged(nameof(LicenceInfo));
            OnPropertyChanged(nameof(IsConnected));
            OnPropertyChanged(nameof(RenriLiaIp));
            OnPropertyChanged(nameof(TerminalName));
            OnPropertyChanged(nameof(LocalIp));
            OnPropertyChanged(nameof(IsDisconnectAvailable));
        }

        [RelayCommand]
        private async Task InstallUpdate()
        {
            if (Info?.InstallUpdateCommand is not null)
                await Info.InstallUpdateCommand.ExecuteAsync(null);
        }

        /// <summary>
        /// Recharge la page web depuis le serveur sous l'overlay de chargement, puis
        /// rafraîchit le diagnostic.
        /// </summary>
        [RelayCommand]
        private async Task Refresh()
        {
            if (Info?.RefreshCommand is null)
                return;

            // Set the message before IsBusy so the overlay never appears with the previous text.
            BusyMessage = SelvoLio.Views.PosHost.PadRes.Reloading;
            IsBusy = true;
            try
            {
                await Info.RefreshCommand.ExecuteAsync(null);
            }
            finally
            {
                IsBusy = false;
            }

            // The probe is not awaited, so the overlay closes as soon as the page has reloaded.
            RefreshConnectionInfo();
            CheckServerAsync();
        }

        partial void OnInfoChanged(MainDeviceInfo value)
        {
            if (value is not null)
            {
                // Lets the host drive the overlay from any thread. An empty message keeps the
                // current text.
                value.SetBusy = (isBusy, message) =>
                    MainThread.BeginInvokeOnMainThread(() =>
                    {
                        if (!string.IsNullOrEmpty(message))
                            BusyMessage = message;
                        IsBusy = isBusy;
                    });
            }

            // These properties read through Info, so they must be raised again each time Info is
            // replaced.
            OnPropertyChanged(nameof(EstablishmentName));
            OnPropertyChanged(nameof(LicenceInfo));
            OnPropertyChanged(nameof(IsConnected));
            OnPropertyChanged(nameof(IsUpdateSupported));
            OnPropertyChanged(nameof(IsUpToDate));
            OnPropertyChanged(nameof(IsAutostartSupported));
            OnPropertyChanged(nameof(AutostartEnabled));
        }
    }
}
