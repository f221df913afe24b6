/*
 * Drives a kiosk confirmation dialog and reports its outcome through one callback: true for OK,
 * false for Cancel, and null when an optional countdown runs out. The constructor stores the
 * context, appearance and scenario, looks up the scenario's appearance entry, and starts a
 * one-second dispatcher timer when it is given a positive number of seconds. The title and message
 * use caller overrides first and the looked-up entry second. Both commands and the final tick stop
 * the timer before they invoke the callback, so the timer cannot report again after an answer.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;

using Brimera.Objects.Kiosk;

using SelvoLio.Models;

using Microsoft.Maui.Dispatching;

namespace SelvoLio.ViewModels
{
    public partial class KioskCancelConfirmationOverlayViewModel : BaseViewModel
    {
        /// <summary>
        /// Receives the dialog outcome; it is set once here and invoked by Ok, Cancel or the last
        /// tick of the countdown.
        /// </summary>
        private readonly Action<bool?> _Callback;
        private IDispatcherTimer? _AutoCloseTimer;
        private int _AutoCloseRemaining;

        [ObservableProperty]
        private KioskContext _KioskContext;

        [ObservableProperty]
        private KioskAppearanceConfig? _KioskAppearanceConfig;

        [ObservableProperty]
        private EConfirmationScenario _Scenario;

        [ObservableProperty]
        private KioskConfirmationTypeConfig? _ScenarioConfig;

        [ObservableProperty]
        private string? _MessageOverride;

        [ObservableProperty]
        private string? _TitleOverride;

        /// <summary>
        /// Visible auto-close countdown text (empty when auto-close is disabled).
        /// </summary>
        [ObservableProperty]
        private string? _AutoCloseText;

        public KioskCancelConfirmationOverlayViewModel(
            KioskContext kioskContext,
            KioskAppearanceConfig? kioskAppearanceConfig,
            EConfirmationScenario scenario,
            Action<bool?> callback,
            string? messageOverride = null,
            string? titleOverride = null,
            int autoCloseSeconds = 0)
        {
            // Backing fields are assigned directly, so no change notifications fire and
            // OnScenarioChanged does not run; that is why LoadScenarioConfig is called explicitly
            // afterwards.
            this._KioskContext = kioskContext;
            this._KioskAppearanceConfig = kioskAppearanceConfig;
            this._Scenario = scenario;
            _Callback = callback;
            _MessageOverride = messageOverride;
            _TitleOverride = titleOverride;
            LoadScenarioConfig();
            // Zero or negative seconds leave the timer null, so HasAutoClose is false and no
            // automatic callback happens.
            if (autoCloseSeconds > 0)
                StartAutoClose(autoCloseSeconds);
        }

        /// <summary>
        /// Code-overridden message (e.g. Return-to-Normal with selected module).
        /// Falls back to JSON ConfirmationTypeConfig message.
        /// </summary>
        public string? DisplayMessage => MessageOverride ?? ScenarioConfig?.Message?.Text ?? string.Empty;

        /// <summary>
        /// Code-overridden title, falls back to JSON config.
        /// </summary>
        public string? DisplayTitle => TitleOverride ?? ScenarioConfig?.Title?.Text ?? string.Empty;

        /// <summary>
        /// True when the active confirmation shows a second button next to OK.
        /// </summary>
        public bool HasSecondaryButton => !string.IsNullOrEmpty(ScenarioConfig?.SecondaryButton?.Text?.Text);

        /// <summary>
        /// True when auto-close is enabled (AutoCloseSeconds was supplied > 0).
        /// </summary>
        public bool HasAutoClose => _AutoCloseTimer != null;

        private void LoadScenarioConfig()
        {
            // Without an appearance config or a confirmation section, ScenarioConfig keeps its
            // current value. Assigning a different value raises OnScenarioConfigChanged.
            if (KioskAppearanceConfig?.Confirmation != null)
                ScenarioConfig = KioskAppearanceConfig.Confirmation.GetConfig(Scenario);
        }

        /// <summary>
        /// Single object providing every visual property the dialog needs (accessibility-aware).
        /// </summary>
        public KioskOverlayLayout OverlayLayout => new KioskOverlayLayout(
            ScenarioConfig?.Border,
            KioskContext?.IsAccessibilityMode ?? false,
            KioskAppearanceConfig?.General);

        private void StartAutoClose(int seconds)
        {
            // The text is set before the timer exists, so a 5-second countdown shows 5 at once.
            _AutoCloseRemaining = seconds;
            AutoCloseText = FormatAutoCloseText();
            // With no current application there is no dispatcher, so the timer stays null and the
            // countdown never advances.
            _AutoCloseTimer = Application.Current?.Dispatcher.CreateTimer();
            if (_AutoCloseTimer == null)
                return;
            _AutoCloseTimer.Interval = TimeSpan.FromSeconds(1);
            _AutoCloseTimer.Tick += OnAutoCloseTimerTick;
            _AutoCloseTimer.Start();
        }

        private void OnAutoCloseTimerTick(object? sender, EventArgs e)
        {
            // With 3 seconds, the ticks show 2, then 1, then 0, and the third tick stops the timer
            // and reports null.
            _AutoCloseRemaining--;
            AutoCloseText = FormatAutoCloseText();
            if (_AutoCloseRemaining <= 0)
            {
                StopAutoClose();
                _Callback(null);
            }
        }

        private void StopAutoClose()
        {
            if (_AutoCloseTimer == null)
                return;
            _AutoCloseTimer.Stop();
            // Detaching the handler and clearing the field, together with the null check above,
            // makes repeated calls harmless.
            _AutoCloseTimer.Tick -= OnAutoCloseTimerTick;
            _AutoCloseTimer = null;
        }

        private string FormatAutoCloseText()
        {
            return $"Fermeture dans {_AutoCloseRemaining} s";
        }

        [RelayCommand]
        private void Cancel()
        {
            // Stopping first keeps a pending tick from invoking the callback a second time after
            // the user has answered.
            StopAutoClose();
            _Callback(false);
        }

        [RelayCommand]
        private void Ok()
        {
            StopAutoClose();
            _Callback(true);
        }

        partial void OnScenarioChanged(EConfirmationScenario value)
        {
            LoadScenarioConfig();
        }

        partial void OnScenarioConfigChanged(KioskConfirmationTypeConfig? value)
        {
            // These two values derive from ScenarioConfig and have no generated notifications of
            // their own, so their bindings are refreshed by hand.
            OnPropertyChanged(nameof(HasSecondaryButton));
            OnPropertyChanged(nameof(OverlayLayout));
        }
    }
}
