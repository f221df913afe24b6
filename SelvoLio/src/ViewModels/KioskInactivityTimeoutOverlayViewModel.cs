/*
 * Shows an inactivity warning as an overlay on the current Shell page and reports whether the user
 * answered or the countdown ran out. ShowAsync inserts the overlay on the main thread, either into
 * the page's existing Grid or by wrapping the page content in a new Grid, then starts a one-second
 * timer. Each tick decrements RemainingSeconds on the main thread, which refreshes the countdown
 * bindings; reaching zero closes with Timeout, while the ContinueWorking command closes with
 * Cancelled. Close stops the timer, completes the awaited task and removes the overlay. Texts,
 * colors and sizes come from the config, with fixed defaults for missing sections.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Threading.Tasks;
using Brimera.ApplicationObjects;
using Brimera.Objects.Kiosk;
using Brimera.Objects.UIConfig;
using SelvoLio.Models;
using SelvoLio.Views;
using SelvoLio.Views.Dialogs;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Microsoft.Maui;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Controls;

namespace SelvoLio.ViewModels
{
    public partial class KioskInactivityTimeoutOverlayViewModel : BaseViewModel
    {
        private readonly KioskInactivityDialogConfig _Config;
        private readonly int _CountdownSeconds;
        /// <summary>
        /// Created by StartCountdown; StopCountdown disposes it and sets it to null.
        /// </summary>
        private System.Timers.Timer _CountdownTimer;
        /// <summary>
        /// Awaited by ShowAsync and completed with TrySetResult, so only the first result set
        /// counts.
        /// </summary>
        private TaskCompletionSource<InactivityTimeoutDialogResult> _TaskCompletionSource;
        private KioskInactivityTimeoutOverlayView _OverlayView;
        /// <summary>
        /// Set only when the page content was already a Grid; CloseOverlay then removes the overlay
        /// from it.
        /// </summary>
        private Grid _ParentGrid;
        /// <summary>
        /// Set together with _CurrentPage only when the page content was wrapped; both being
        /// non-null tells CloseOverlay to unwrap rather than remove.
        /// </summary>
        private View _OriginalContent;
        private ContentPage _CurrentPage;

        /// <summary>
        /// Every change also raises notifications for CountdownText, Progress and IsUrgent, since
        /// all three are computed from this value.
        /// </summary>
        [ObservableProperty]
        [NotifyPropertyChangedFor(nameof(CountdownText))]
        [NotifyPropertyChangedFor(nameof(Progress))]
        [NotifyPropertyChangedFor(nameof(IsUrgent))]
        private int _RemainingSeconds;

        [ObservableProperty]
        private bool _IsVisible = true;

        /// <summary>
        /// Each display property reads its config section and falls back to a fixed default when
        /// the section or value is null; sizes fall back to -1 when unset.
        /// </summary>
        public string TitleText => _Config.Title?.Text ?? "Êtes-vous toujours là ?";
        public double TitleFontSize => _Config.Title?.FontSize ?? 24;
        public string TitleForeColor => _Config.Title?.ForeColor ?? "#212529";
        public string TitleBackColor => _Config.Title?.BackColor ?? "Transparent";
        public double TitleHeight => _Config.Title?.Height ?? -1;
        public double TitleWidth => _Config.Title?.Width ?? -1;
        public FontAttributes TitleFontAttributes => ToMauiFontAttributes(_Config.Title?.FontAttributes);

        public string WarningMessage => _Config.Message?.Text ?? string.Empty;
        public double MessageFontSize => _Config.Message?.FontSize ?? 16;
        public string MessageForeColor => _Config.Message?.ForeColor ?? "#6C757D";
        public string MessageBackColor => _Config.Message?.BackColor ?? "Transparent";
        public double MessageHeight => _Config.Message?.Height ?? -1;
        public double MessageWidth => _Config.Message?.Width ?? -1;
        public FontAttributes MessageFontAttributes => ToMauiFontAttributes(_Config.Message?.FontAttributes);

        public string OkButtonText => _Config.OkButton?.Text?.Text ?? "Je suis là";
        public double OkButtonFontSize => _Config.OkButton?.Text?.FontSize ?? 18;
        public string OkButtonBackColor => _Config.OkButton?.Border?.BackColor ?? "#212529";
        public string OkButtonForeColor => _Config.OkButton?.Text?.ForeColor ?? "White";
        public FontAttributes OkButtonFontAttributes => ToMauiFontAttributes(_Config.OkButton?.Text?.FontAttributes);
        public string OkButtonCornerRadius => _Config.OkButton?.Border?.CornerRadius ?? "14";
        public double OkButtonHeight => _Config.OkButton?.Border?.Height ?? 60;
        public double OkButtonWidth => _Config.OkButton?.Border?.Width ?? -1;
        public string OkButtonMargin => _Config.OkButton?.Border?.Margin ?? "24,0,24,28";

        /// <summary>
        /// Reads the same title back color as TitleBackColor, but defaults to #F8F9FA instead of
        /// Transparent.
        /// </summary>
        public string DialogHeaderColor => _Config.Title?.BackColor ?? "#F8F9FA";
        public string DialogBackColor => _Config.Border?.BackColor ?? "White";
        public double DialogWidth => _Config.Border?.Width ?? 600;
        public string DialogCornerRadius => _Config.Border?.CornerRadius ?? "20";
        /// <summary>
        /// A new layout object is built on every read from the border config and the accessibility
        /// flag.
        /// </summary>
        public KioskOverlayLayout OverlayLayout => new KioskOverlayLayout(_Config.Border, IsAccessibilityMode, null);

        /// <summary>
        /// With the default width of 600, the circle is 180, its font size 54 and its corner radius
        /// 90, half the size, so it renders round.
        /// </summary>
        public double CountdownCircleSize => Math.Round(DialogWidth * 0.30);
        public double CountdownCircleFontSize => Math.Round(CountdownCircleSize * 0.30);
        public double CountdownCircleCornerRadius => CountdownCircleSize / 2.0;

        public bool IsAccessibilityMode { get; }
        public string CountdownText => RemainingSeconds.ToString();
        /// <summary>
        /// Fraction of time left, falling from 1 to 0; for example, 15 of 30 seconds gives 0.5.
        /// </summary>
        public double Progress => _CountdownSeconds > 0 ? (double)RemainingSeconds / _CountdownSeconds : 0;
        /// <summary>
        /// True for the last five seconds, including 0.
        /// </summary>
        public bool IsUrgent => RemainingSeconds <= 5;

        public KioskInactivityTimeoutOverlayViewModel(
            KioskInactivityDialogConfig config,
            bool isAccessibilityMode = false)
        {
            // A null config throws at once, because every display property reads from it.
            _Config = config ?? throw new ArgumentNullException(nameof(config));
            // Zero or negative configured counts fall back to 30 seconds.
            _CountdownSeconds = config.WarningCountdownSeconds > 0
                ? config.WarningCountdownSeconds
                : 30;
            RemainingSeconds = _CountdownSeconds;
            IsAccessibilityMode = isAccessibilityMode;
        }

        /// <summary>
        /// Shows the overlay on MAIN thread (it's a UI element in the page's Grid)
        /// </summary>
        public async Task<InactivityTimeoutDialogResult> ShowAsync()
        {
            // A fresh completion source is made on each call; the await ends only when Close or
            // the no-page branch sets a result.
            _TaskCompletionSource = new TaskCompletionSource<InactivityTimeoutDialogResult>();

            // All MAUI UI operations must be on main thread
            await MainThread.InvokeOnMainThreadAsync(() =>
            {
                _OverlayView = new KioskInactivityTimeoutOverlayView
                {
                    BindingContext = this
                };

                // Get the current page
                var currentPage = Shell.Current?.CurrentPage as ContentPage;
                // With no ContentPage on the Shell there is nowhere to show the overlay, so the
                // result is Cancelled at once and no timer starts.
                if (currentPage == null)
                {
                    _TaskCompletionSource.TrySetResult(InactivityTimeoutDialogResult.Cancelled);
                    return;
                }

                // Get the page's Grid, if its content is one
                var pageGrid = currentPage.Content as Grid;

                if (pageGrid != null)
                {
                    // Page already has a Grid, add overlay to it
                    _ParentGrid = pageGrid;
                    // Z-index ensures our overlay is above other Grid children
                    _OverlayView.ZIndex = 10000;
                    // Span overlay over all rows and columns so it always covers the entire page.
                    Grid.SetRow(_OverlayView, 0);
                    // Zero definitions still give a span of 1; a Grid with 3 rows and 2 columns
                    // gets a row span of 3 and a column span of 2.
                    Grid.SetRowSpan(_OverlayView, Math.Max(1, pageGrid.RowDefinitions.Count));
                    Grid.SetColumn(_OverlayView, 0);
                    Grid.SetColumnSpan(_OverlayView, Math.Max(1, pageGrid.ColumnDefinitions.Count));
                    // Add the overlay to the page's Grid
                    _ParentGrid.Add(_OverlayView);
                }
                else
                {
                    // Other pages case: Page has non-Grid content, wrap it in a Grid
                    // Save original content
                    _CurrentPage = currentPage;
                    // Kept so CloseOverlay can put this same view back as the page content.
                    _OriginalContent = _CurrentPage.Content;
                    
                    // Create a new Grid as overlay container
                    var overlayGrid = new Grid();
                    // Z-index ensures overlay appears above the original content
                    _OverlayView.ZIndex = 10000;
                    // The original content is added first and the overlay second, both in the
                    // single default cell, so the overlay lies on top.
                    overlayGrid.Add(_OriginalContent);
                    overlayGrid.Add(_OverlayView);
                    
                    // Set the new Grid as page content
                    _CurrentPage.Content = overlayGrid;
                }

                // The timer starts only after the overlay has been attached to the page.
                StartCountdown();
            });
            
            // Resumes when the dialog closes through the button or the timeout, or at once when no
            // page was found.
            return await _TaskCompletionSource.Task;
        }

        private void StartCountdown()
        {
            // A 1000 ms interval with AutoReset repeats until StopCountdown; Elapsed is raised off
            // the UI thread.
            _CountdownTimer = new System.Timers.Timer(1000);
            _CountdownTimer.Elapsed += OnCountdownTimerElapsed;
            _CountdownTimer.AutoReset = true;
            _CountdownTimer.Start();
        }

        private void StopCountdown()
        {
            if (_CountdownTimer != null)
            {
                _CountdownTimer.Stop();
                // The handler is detached and the field cleared, so a second StopCountdown call
                // does nothing.
                _CountdownTimer.Elapsed -= OnCountdownTimerElapsed;
                _CountdownTimer.Dispose();
                _CountdownTimer = null;
            }
        }

        private void OnCountdownTimerElapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            // The decrement is marshalled to the main thread because it drives bound properties.
            // With 30 seconds, the thirtieth tick brings the value to 0 and closes with Timeout.
            MainThread.BeginInvokeOnMainThread(() =>
            {
                RemainingSeconds--;

                if (RemainingSeconds <= 0)
                {
                    Close(InactivityTimeoutDialogResult.Timeout);
                }
            });
        }

        [RelayCommand]
        private void ContinueWorking()
        {
            // The button reports Cancelled, the same result ShowAsync returns when no page is
            // available.
            Close(InactivityTimeoutDialogResult.Cancelled);
        }

        private void Close(InactivityTimeoutDialogResult result)
        {
            // The timer is stopped before the task completes; TrySetResult lets a later second
            // Close, such as a tick already queued when the button was pressed, pass without
            // effect.
            StopCountdown();
            IsVisible = false;

            // Complete the task
            _TaskCompletionSource?.TrySetResult(result);

            // Removal is queued on the main thread even when Close already runs there.
            CloseOverlay();
        }

        private void CloseOverlay()
        {
            // Remove overlay on main thread
            MainThread.BeginInvokeOnMainThread(() =>
            {
                // Restore original page content if we wrapped it
                if (_OriginalContent != null && _CurrentPage != null)
                {
                    (_OriginalContent.Parent as Grid)?.Remove(_OriginalContent);
                    // The original content is first detached from the wrapper Grid, so it no
                    // longer has that parent when it is set back as the page content.
                    _CurrentPage.Content = _OriginalContent;
                }
                else
                {
                    // Remove overlay from the page's Grid
                    _ParentGrid?.Remove(_OverlayView);
                }
            });
        }

        /// <summary>
        /// Copies Bold and Italic from the config flags onto MAUI's flags and ignores any others;
        /// null gives None, and Bold with Italic gives both.
        /// </summary>
        private static FontAttributes ToMauiFontAttributes(EUIFontAttributes? attrs)
        {
            if (!attrs.HasValue)
                return FontAttributes.None;
            
            FontAttributes result = FontAttributes.None;
            if ((attrs.Value & EUIFontAttributes.Bold) == EUIFontAttributes.Bold)
                result |= FontAttributes.Bold;
            if ((attrs.Value & EUIFontAttributes.Italic) == EUIFontAttributes.Italic)
                result |= FontAttributes.Italic;
            return result;
        }
    }
}
