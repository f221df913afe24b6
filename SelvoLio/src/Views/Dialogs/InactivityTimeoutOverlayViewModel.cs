/*
 * Shows a countdown overlay on top of the current Shell page and returns a task that finishes when
 * the user chooses to continue or the countdown reaches zero. ShowAsync builds the overlay on the
 * main thread and inserts it into the page's root Grid, or wraps the page content in a new Grid.
 * It then starts a one-second timer. Each tick lowers RemainingSeconds on the main thread, which
 * also refreshes the derived display properties. Close stops the timer, completes the task and
 * either removes the overlay or restores the original content.
 */
using System;
using System.Threading.Tasks;
using System.Timers;
using Brimera.Objects.UIConfig;
using SelvoLio.ViewModels;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Microsoft.Maui.Controls;
using Microsoft.Maui.ApplicationModel;

namespace SelvoLio.Views.Dialogs
{

    public partial class InactivityTimeoutOverlayViewModel : BaseViewModel
    {
        private readonly int _CountdownSeconds;
        private System.Timers.Timer _CountdownTimer;
        /// <summary>
        /// Completed by Close, or by ShowAsync when no ContentPage is found; TrySetResult means
        /// only the first result counts and later ones are ignored.
        /// </summary>
        private TaskCompletionSource<InactivityTimeoutDialogResult> _TaskCompletionSource;
        private InactivityTimeoutOverlayView _OverlayView;
        private Grid _ParentGrid;
        /// <summary>
        /// Set only when the page content is not a Grid and gets wrapped; CloseOverlay checks these
        /// for null to choose between restoring the content and removing the overlay.
        /// </summary>
        private View _OriginalContent;
        private ContentPage _CurrentPage;

        public string WarningMessage { get; }
        public int TotalSeconds => _CountdownSeconds;
        public bool IsAccessibilityMode { get; }

        [ObservableProperty]
        private bool _IsVisible = true;

        [ObservableProperty]
        [NotifyPropertyChangedFor(nameof(CountdownText))]
        [NotifyPropertyChangedFor(nameof(Progress))]
        [NotifyPropertyChangedFor(nameof(IsUrgent))]
        [NotifyPropertyChangedFor(nameof(DetailText))]
        [NotifyPropertyChangedFor(nameof(DetailColor))]
        private int _RemainingSeconds;

        public string CountdownText => RemainingSeconds.ToString();
        public string DetailText => $"Fermeture dans {RemainingSeconds} s";
        public string DetailColor => IsUrgent ? ColorPalette.Danger : ColorPalette.OnSurface;
        /// <summary>
        /// Example: 30 total and 12 remaining gives 0.4; a total of zero gives 0 instead of
        /// dividing by zero.
        /// </summary>
        public double Progress => _CountdownSeconds > 0 ? (double)RemainingSeconds / _CountdownSeconds : 0;
        /// <summary>
        /// At 5 seconds or fewer, DetailColor switches to the danger color.
        /// </summary>
        public bool IsUrgent => RemainingSeconds <= 5;
        public Brimera.Objects.UIConfig.ColorPalette ColorPalette { get; } = Brimera.Objects.UIConfig.ColorPalette.DefaultPalette;

        public InactivityTimeoutOverlayViewModel(string warningMessage, int countdownSeconds, bool isAccessibilityMode = false)
        {
            WarningMessage = warningMessage;
            _CountdownSeconds = countdownSeconds;
            RemainingSeconds = countdownSeconds;
            IsAccessibilityMode = isAccessibilityMode;
        }

        public async Task<InactivityTimeoutDialogResult> ShowAsync()
        {
            _TaskCompletionSource = new TaskCompletionSource<InactivityTimeoutDialogResult>();

            await MainThread.InvokeOnMainThreadAsync(() =>
            {
                _OverlayView = new InactivityTimeoutOverlayView { BindingContext = this };

                var currentPage = Shell.Current?.CurrentPage as ContentPage;
                if (currentPage == null)
                {
                    // With no ContentPage, the task completes as Cancelled before any timer
                    // starts, so ShowAsync returns at once.
                    _TaskCompletionSource.TrySetResult(InactivityTimeoutDialogResult.Cancelled);
                    return;
                }

                _OverlayView.ZIndex = 10000;

                if (currentPage.Content is Grid parentGrid)
                {
                    _ParentGrid = parentGrid;
                    Grid.SetRow(_OverlayView, 0);
                    // Spans every row and column so the overlay covers the whole page; Math.Max
                    // keeps the span at 1 when the grid has no row or column definitions.
                    Grid.SetRowSpan(_OverlayView, Math.Max(1, parentGrid.RowDefinitions.Count));
                    Grid.SetColumn(_OverlayView, 0);
                    Grid.SetColumnSpan(_OverlayView, Math.Max(1, parentGrid.ColumnDefinitions.Count));
                    _ParentGrid.Add(_OverlayView);
                }
                else
                {
                    _CurrentPage = currentPage;
                    _OriginalContent = currentPage.Content;

                    var wrapperGrid = new Grid();
                    // A Grid with no definitions places both children in the same cell; the
                    // overlay is added second and has a high ZIndex, so it draws on top.
                    wrapperGrid.Add(_OriginalContent);
                    wrapperGrid.Add(_OverlayView);

                    _CurrentPage.Content = wrapperGrid;
                }

                StartCountdown();
            });

            // Awaited after the UI setup, so the result comes later from Close unless no page was
            // found.
            return await _TaskCompletionSource.Task;
        }

        private void StartCountdown()
        {
            // Elapsed fires off the UI thread, so the handler marshals the decrement to the main
            // thread.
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
                _CountdownTimer.Elapsed -= OnCountdownTimerElapsed;
                _CountdownTimer.Dispose();
                _CountdownTimer = null;
            }
        }

        private void OnCountdownTimerElapsed(object sender, ElapsedEventArgs e)
        {
            MainThread.BeginInvokeOnMainThread(() =>
            {
                RemainingSeconds--;

                // Example: with 3 seconds the ticks give 2, 1, 0, and the third tick closes as
                // Timeout; using <= also closes on the first tick when the start value is zero or
                // less.
                if (RemainingSeconds <= 0)
                {
                    Close(InactivityTimeoutDialogResult.Timeout);
                }
            });
        }

        [RelayCommand]
        private void ContinueWorking()
        {
            Close(InactivityTimeoutDialogResult.Cancelled);
        }

        private void Close(InactivityTimeoutDialogResult result)
        {
            StopCountdown();

            IsVisible = false;

            _TaskCompletionSource?.TrySetResult(result);

            CloseOverlay();
        }

        private void CloseOverlay()
        {
            MainThread.BeginInvokeOnMainThread(() =>
            {
                if (_OriginalContent != null && _CurrentPage != null)
                {
                    // Restore original content
                    (_OriginalContent.Parent as Grid)?.Remove(_OriginalContent);
                    _CurrentPage.Content = _OriginalContent;
                }
                else
                {
                    // Grid path: only the overlay is removed, and the page's own Grid stays in
                    // place.
                    _ParentGrid?.Remove(_OverlayView);
                }
            });
        }
    }
}
