using Brimera.Objects.Kiosk;
using Brimera.Objects.UIConfig;
using SelvoLio.Views.Dialogs;
using CommunityToolkit.Maui.Extensions;
using CommunityToolkit.Maui.Views;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using System.Timers;
using Timer = System.Timers.Timer;

namespace SelvoLio.Views.Dialogs
{
    /// <summary>
    /// ViewModel pour la boîte de dialogue d'avertissement d'inactivité
    /// </summary>
    public partial class InactivityTimeoutDialogModel : ObservableObject
    {
        private readonly string _WarningMessage;
        private readonly int _CountdownSeconds;
        private Timer? _CountdownTimer;
        private TaskCompletionSource<InactivityTimeoutDialogResult>? _TaskCompletionSource;
        private CommunityToolkit.Maui.Views.Popup? _Popup;

        /// <summary>
        /// Modèle de configuration kiosk (optionnel)
        /// </summary>
        public KioskInactivityDialogConfig? KioskConfig { get; }

        /// <summary>
        /// Indique si le modèle utilise une configuration kiosk
        /// </summary>
        public bool IsKioskMode => KioskConfig != null;

        /// <summary>
        /// Indique si le dialogue est utilisé en mode configuration
        /// </summary>
        public bool IsConfigMode { get; }

        /// <summary>
        /// Message d'avertissement à afficher
        /// </summary>
        public string WarningMessage => _WarningMessage;

        /// <summary>
        /// Temps total du décompte en secondes
        /// </summary>
        public int TotalSeconds => _CountdownSeconds;

        /// <summary>
        /// Temps restant en secondes
        /// </summary>
        [ObservableProperty]
        [NotifyPropertyChangedFor(nameof(CountdownText), nameof(Progress), nameof(IsUrgent))]
        private int _RemainingSeconds;

        /// <summary>
        /// Texte du décompte formaté
        /// </summary>
        public string CountdownText => RemainingSeconds.ToString();

        /// <summary>
        /// Progression du décompte (0.0 - 1.0)
        /// </summary>
        public double Progress => _CountdownSeconds > 0
            ? (double)RemainingSeconds / _CountdownSeconds
            : 0;

        /// <summary>
        /// Indique si le décompte est urgent (5 secondes ou moins)
        /// </summary>
        public bool IsUrgent => RemainingSeconds <= 5;

        /// <summary>
        /// Constructeur avec paramètres simples (mode SDK)
        /// </summary>
        /// <param name="warningMessage">Message d'avertissement</param>
        /// <param name="countdownSeconds">Durée du décompte en secondes</param>
        /// <param name="isAccessibilityMode">Si vrai, la boîte de dialogue s'ancre en bas de l'écran (ex. bouton accessibilité à gauche)</param>
        public InactivityTimeoutDialogModel(string warningMessage, int countdownSeconds, bool isAccessibilityMode = false)
        {
            _WarningMessage = warningMessage;
            _CountdownSeconds = countdownSeconds;
            // The countdown starts full, so Progress begins at 1.0.
            RemainingSeconds = countdownSeconds;
            IsAccessibilityMode = isAccessibilityMode;
        }

        /// <summary>
        /// Constructeur avec configuration kiosk (mode Kiosk)
        /// </summary>
        /// <param name="kioskConfig">Configuration kiosk du dialogue</param>
        /// <param name="isConfigMode">Si vrai, le timer ne démarre pas (mode configuration manuelle)</param>
        /// <param name="isAccessibilityMode">Si vrai, la boîte de dialogue s'ancre en bas de l'écran (ex. bouton accessibilité à gauche)</param>
        public InactivityTimeoutDialogModel(KioskInactivityDialogConfig kioskConfig, bool isConfigMode = false, bool isAccessibilityMode = false)
        {
            // The kiosk constructor requires a configuration. IsKioskMode depends on it not being
            // null.
            KioskConfig = kioskConfig ?? throw new ArgumentNullException(nameof(kioskConfig));
            IsConfigMode = isConfigMode;
            IsAccessibilityMode = isAccessibilityMode;
            // Message is dereferenced directly, so a kiosk configuration without Message throws
            // during construction.
            _WarningMessage = kioskConfig.Message.Text;
            _CountdownSeconds = kioskConfig.WarningCountdownSeconds;
            RemainingSeconds = kioskConfig.WarningCountdownSeconds;
        }

        // ---- Propriétés exposées pour le binding ----

        /// <summary>Titre du dialogue</summary>
        public string TitleText => KioskConfig?.Title?.Text ?? "Êtes-vous toujours là ?";
        public double TitleFontSize => KioskConfig?.Title?.FontSize ?? 24;
        public string TitleForeColor => KioskConfig?.Title?.ForeColor ?? "#212529";
        public string TitleBackColor => KioskConfig?.Title?.BackColor ?? "Transparent";
        /// <summary>
        /// -1 leaves the size unset so that layout measures the element.
        /// </summary>
        public double TitleHeight => KioskConfig?.Title?.Height ?? -1;
        public double TitleWidth => KioskConfig?.Title?.Width ?? -1;
        public FontAttributes TitleFontAttributes => ToMauiFontAttributes(KioskConfig?.Title?.FontAttributes);

        /// <summary>Message d'avertissement</summary>
        public double MessageFontSize => KioskConfig?.Message?.FontSize ?? 16;
        public string MessageForeColor => KioskConfig?.Message?.ForeColor ?? "#6C757D";
        public string MessageBackColor => KioskConfig?.Message?.BackColor ?? "Transparent";
        public double MessageHeight => KioskConfig?.Message?.Height ?? -1;
        public double MessageWidth => KioskConfig?.Message?.Width ?? -1;
        public FontAttributes MessageFontAttributes => ToMauiFontAttributes(KioskConfig?.Message?.FontAttributes);

        /// <summary>Bouton OK</summary>
        public string OkButtonText => KioskConfig?.OkButton?.Text?.Text ?? "Oui, je continue";
        public double OkButtonFontSize => KioskConfig?.OkButton?.Text?.FontSize ?? 18;
        public string OkButtonBackColor => KioskConfig?.OkButton?.Border?.BackColor ?? "#212529";
        public string OkButtonForeColor => KioskConfig?.OkButton?.Text?.ForeColor ?? "White";
        public FontAttributes OkButtonFontAttributes => ToMauiFontAttributes(KioskConfig?.OkButton?.Text?.FontAttributes);
        public string OkButtonCornerRadius => KioskConfig?.OkButton?.Border?.CornerRadius ?? "14";
        public double OkButtonHeight => KioskConfig?.OkButton?.Border?.Height ?? 60;
        public double OkButtonWidth => KioskConfig?.OkButton?.Border?.Width ?? -1;
        public string OkButtonMargin => KioskConfig?.OkButton?.Border?.Margin ?? "24,0,24,28";

        /// <summary>Container</summary>
        public string DialogHeaderColor => KioskConfig?.Title?.BackColor ?? "#F8F9FA";
        public string DialogBackColor => KioskConfig?.Border.BackColor ?? "White";
        public double DialogWidth => KioskConfig?.Border.Width ?? 600;
        public double DialogHeight => KioskConfig?.Border.Height ?? 700;
        public string DialogCornerRadius => KioskConfig?.Border.CornerRadius ?? "24";

        /// <summary>Cercle de décompte — proportionnel à la largeur du dialogue</summary>
        public double CountdownCircleSize => Math.Round(DialogWidth * 0.30);
        public double CountdownCircleFontSize => Math.Round(CountdownCircleSize * 0.30);
        public double CountdownCircleCornerRadius => CountdownCircleSize / 2.0;

        public bool IsAccessibilityMode { get; init; }

        /// <summary>Alignement vertical du dialogue dans la popup (Center par défaut, End en mode accessibilité)</summary>
        public LayoutOptions DialogVerticalOptions => IsAccessibilityMode ? LayoutOptions.End : LayoutOptions.Center;

        // ---- Conversion UIFontAttributes -> MAUI FontAttributes ----

        private static FontAttributes ToMauiFontAttributes(EUIFontAttributes? attrs)
        {
            // A missing attribute value means plain text.
            if (attrs == null)
                return FontAttributes.None;

            var mauiAttrs = FontAttributes.None;
            // Only Bold and Italic are mapped to MAUI font attributes. Any other flags in the
            // value are dropped.
            if ((attrs.Value & EUIFontAttributes.Bold) == EUIFontAttributes.Bold)
                mauiAttrs |= FontAttributes.Bold;
            if ((attrs.Value & EUIFontAttributes.Italic) == EUIFontAttributes.Italic)
                mauiAttrs |= FontAttributes.Italic;
            return mauiAttrs;
        }

        /// <summary>
        /// Affiche la boîte de dialogue et attend la réponse de l'utilisateur
        /// </summary>
        /// <returns>Résultat de la boîte de dialogue</returns>
        public async Task<InactivityTimeoutDialogResult> ShowAsync()
        {
            // A new completion source is made on every call. The timer and the OK command complete
            // whichever one is current.
            _TaskCompletionSource = new TaskCompletionSource<InactivityTimeoutDialogResult>();

            // The popup is created and shown on the main thread because MAUI views must be touched
            // only there. This await only waits until the popup is shown, not until it is
            // answered.
            await MainThread.InvokeOnMainThreadAsync(() =>
            {
                _Popup = new InactivityTimeoutDialog
                {
                    BindingContext = this
                };

                // Démarrer le timer de décompte (sauf en mode configuration manuelle)
                if (!IsConfigMode)
                {
                    StartCountdown();
                }

                var currentPage = Shell.Current.CurrentPage;
                if (currentPage == null)
                {
                    return;
                }

                currentPage.ShowPopup(_Popup);
            });

            // This completes only when the countdown reaches zero (Timeout) or the user confirms
            // (Cancelled).
            return await _TaskCompletionSource.Task;
        }

        private void StartCountdown()
        {
            _CountdownTimer = new Timer(1000);
            _CountdownTimer.Elapsed += OnCountdownTimerElapsed;
            _CountdownTimer.AutoReset = true;
            _CountdownTimer.Start();
        }

        /// <summary>
        /// Elapsed is raised on a thread-pool thread, so the decrement runs on the main thread,
        /// where the bound CountdownText, Progress and IsUrgent get their change notifications.
        /// </summary>
        private void OnCountdownTimerElapsed(object? sender, ElapsedEventArgs e)
        {
            MainThread.BeginInvokeOnMainThread(async () =>
            {
                RemainingSeconds--;

                // Using <= rather than == also ends the countdown when it starts at zero or below:
                // the first tick takes it to -1 and times out after one second.
                if (RemainingSeconds <= 0)
                {
                    // Stopping first keeps further ticks already queued from starting another
                    // close.
                    StopCountdown();
                    CloseDialog();
                    // TrySetResult is used because ContinueWorking may already have completed the
                    // task. Whichever result is set first is the one ShowAsync returns.
                    _TaskCompletionSource?.TrySetResult(InactivityTimeoutDialogResult.Timeout);
                }
            });
        }

        private void StopCountdown()
        {
            if (_CountdownTimer != null)
            {
                _CountdownTimer.Stop();
                // Unsubscribing before Dispose drops the model from the timer's event list. After
                // this, StopCountdown can be called again and does nothing.
                _CountdownTimer.Elapsed -= OnCountdownTimerElapsed;
                _CountdownTimer.Dispose();
                _CountdownTimer = null;
            }
        }

        /// <summary>
        /// Commande pour continuer le travail
        /// </summary>
        [RelayCommand]
        private void ContinueWorking()
        {
            StopCountdown();
            // The result is set before closing so the awaiting caller sees Cancelled even if a
            // timer tick that was already queued runs next. That tick's Timeout is then ignored.
            _TaskCompletionSource?.TrySetResult(InactivityTimeoutDialogResult.Cancelled);
            CloseDialog();
        }

        private void CloseDialog()
        {
            // CloseAsync is posted to the main thread because it may be reached from either the
            // timer path or the command.
            MainThread.BeginInvokeOnMainThread(async () =>
            {
                if (_Popup != null)
                {
                    await _Popup.CloseAsync();
                }
            });
        }
    }
}
