/*
 * Provides the app's UI services on top of the MAUI Shell: alerts, toasts, overlays, popups, Shell
 * navigation, modal pages, and closing or restarting the Windows app. Alerts and navigation go
 * through Shell.Current. Toasts and overlays are inserted into the current ContentPage, first
 * making sure its Content is a Grid so new views can be layered above it with a high ZIndex. All
 * navigation calls share one lock and an in-progress flag, so one navigation runs at a time and
 * extra requests are dropped. OverlayHandle lets an overlay's own view remove it, and TopPopup is
 * a toolkit popup that can close itself on a timer.
 */
using Microsoft.Extensions.Logging;
using Microsoft.Maui.Controls.Shapes;
using CommunityToolkit.Maui.Markup;
using Brimera.SuperApp.Resources.Languages;

namespace Brimera.TechnicalServices
{
    public class DialogService : IDialogService
    {
        #region Fields

        private readonly ILogger<DialogService> _Logger;
        /// <summary>
        /// Guards _IsNavigating so that the check-and-set in each navigation method and the reset
        /// in ExecuteNavigationAsync cannot interleave across threads.
        /// </summary>
        private readonly Object _NavigationLock = new();
        /// <summary>
        /// True from the moment a navigation request is accepted until 300 ms after it finishes.
        /// While it is set, every navigation method returns a completed task without navigating.
        /// </summary>
        private bool _IsNavigating = false;

        #endregion

        #region Constructors

        public DialogService(ILogger<DialogService> logger)
        {
           _Logger = logger;
        }

        #endregion

        #region methods

        public Task DisplayAlertAsync(string title, string message, string cancel)
        {
            // Shell derives from Page, so the cast gives access to the page-level alert. The
            // returned task completes when the user dismisses the alert.
            return ((Page)Shell.Current).DisplayAlertAsync(title, message, cancel);
        }

        public Task<bool> DisplayConfirmationAsync(
            string title, string message, string accept, string cancel)
        {
            // Resolves to true when the user taps the accept button and to false for cancel.
            return ((Page)Shell.Current).DisplayAlertAsync(title, message, accept, cancel);
        }

        public Task DisplayInformationAsync(String message)
        {
            // Uses the localized Information title and Ok button text from the resource class, so
            // callers pass only the message.
            return DisplayAlertAsync(BrimeraRes.Information, message, BrimeraRes.Ok);
        }

        public Task ShowToastAsync(string message, int durationMs = 2000, string backcolor = "#323232", string textcolor = "White" )
        {
            // The border starts fully transparent and ignores input, so it never blocks taps on
            // the page beneath; it only becomes visible when AnimateToastAsync fades it in.
            // backcolor must be a hex string that Color.FromArgb accepts, and textcolor a value
            // that Color.Parse accepts.
            var toast = new Border
            {
                BackgroundColor = Color.FromArgb(backcolor),
                StrokeShape = new RoundRectangle { CornerRadius = 15 },
                Stroke = Colors.Transparent,
                Padding = new Thickness(20, 8),
                Margin = new Thickness(20, 10, 20, 10),
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Start,
                MaximumWidthRequest = 600,
                ZIndex = 9999,
                InputTransparent = true,
                Opacity = 0,
                Content = new Label
                {
                    Text = message,
                    FontSize = 16,
                    TextColor = Color.Parse(textcolor),
                    HorizontalTextAlignment = TextAlignment.Center,
                    VerticalTextAlignment = TextAlignment.Center
                }
            };

            // Affiche le toast dans la page courante
           return ShowToastViewAsync(toast, durationMs);
        }

        /// <summary>
        /// Adds any view as a toast on the current page and starts its animation without awaiting
        /// it. The returned task is therefore already complete while the toast is still showing,
        /// and a caller that awaits it is not held for durationMs. Pages that are not a ContentPage
        /// get no toast, and any exception while inserting the view is swallowed.
        /// </summary>
        protected Task ShowToastViewAsync(View toastView, int durationMs = 2000)
        {
            try
            {
                Page? currentPage = Shell.Current.CurrentPage;

                if (currentPage is not ContentPage page)
                    return Task.CompletedTask;

                // Récupère ou crée le conteneur racine
                Grid rootContainer = GetOrWrapInGrid(page);

                // These are set again here because callers may pass any view, not only the Border
                // built by ShowToastAsync. The high ZIndex keeps the toast above the wrapped page
                // content in the same grid cell.
                toastView.ZIndex = 9999;
                toastView.InputTransparent = true;
                toastView.Opacity = 0;

                rootContainer.Children.Add(toastView);
                // Fire-and-forget: the animation removes the view itself, and its exceptions are
                // caught inside AnimateToastAsync.
                AnimateToastAsync(toastView, rootContainer, durationMs);
            }
            catch
            {
                // Ignorer les erreurs d'affichage
            }

            return Task.CompletedTask;

        }

        /// <summary>
        /// Returns the page's Content when it is already a Grid; otherwise it moves the existing
        /// content into a new Grid and makes that Grid the page's Content. After the first wrap,
        /// later calls on the same page find the Grid and reuse it, so toasts and overlays share
        /// one container. A page with null Content gets an empty Grid.
        /// </summary>
        protected static Grid GetOrWrapInGrid(ContentPage page)
        {
            // Si page.Content est déjà un Grid, utilise-le
            if (page.Content is Grid existingGrid)
                return existingGrid;

            // Sinon, wrap le contenu existant dans un nouveau Grid
            var newGrid = new Grid();
            var originalContent = page.Content;
            // The page's content is replaced first, and the old content is then re-added as the
            // grid's first child, so it stays in row 0 and column 0 under any later layers.
            page.Content = newGrid;

            if (originalContent != null)
            {
                newGrid.Children.Add(originalContent);
            }

            return newGrid;
        }

        /// <summary>
        /// Total time on screen is durationMs plus the 200 ms fade-in and the 300 ms fade-out. With
        /// the default of 2000 ms, the toast shows for about 2.5 s before it is removed from the
        /// grid. Every exception is swallowed, so the fire-and-forget caller never sees one.
        /// </summary>
        protected static async Task AnimateToastAsync(VisualElement toast, Grid grid, int durationMs)
        {
            try
            {
                // Fade in
                await toast.FadeToAsync(1, 200, Easing.CubicIn);

                // Attendre
                await Task.Delay(durationMs);

                // Fade out
                await toast.FadeToAsync(0, 300, Easing.CubicOut);

                // Retirer de la Grid
                grid.Children.Remove(toast);
            }
            catch
            {
                // Ignorer si le toast a déjà été retiré
            }
        }

        /// <summary>
        /// Navigates to the specified route asynchronously.
        /// </summary>
        /// <remarks>Navigation is ignored if another navigation is already in progress. This method is
        /// thread-safe and ensures that concurrent navigation requests are not processed until the current navigation
        /// completes.</remarks>
        /// <param name="route">The route identifying the destination page or location to navigate to.</param>
        /// <param name="animate">true to animate the navigation transition; otherwise, false to disable animation.</param>
        /// <returns>A task that represents the asynchronous navigation operation. The task completes when the navigation request
        /// is processed and completed.</returns>
        public Task GotoAsync(string route, bool animate = true)
        {
            // The check and the set happen inside one lock, so two callers cannot both see false
            // and navigate. A rejected call returns a completed task, so the caller cannot tell
            // that it was dropped.
            lock (_NavigationLock)
            {
                if (_IsNavigating)
                    return Task.CompletedTask;

                _IsNavigating = true;
            }

            return ExecuteNavigationAsync(() => Shell.Current.GoToAsync(route, animate));
        }
       
        public Task GotoAsync(string route, Dictionary<string, Object?> parameters, bool animate = true)
        {
            lock (_NavigationLock)
            {
                if (_IsNavigating)
                    return Task.CompletedTask;

                _IsNavigating = true;
            }

            // The dictionary is handed to Shell as navigation parameters for the target page; the
            // same single-navigation guard applies.
            return ExecuteNavigationAsync(() => Shell.Current.GoToAsync(route, animate, parameters));
        }

        public Task GoBackwardAsync()
        {
            lock (_NavigationLock)
            {
                if (_IsNavigating)
                    return Task.CompletedTask;

                _IsNavigating = true;
            }

            // ".." is Shell's relative route for going back one page in the navigation stack.
            return ExecuteNavigationAsync(() => Shell.Current.GoToAsync(".."));
        }

        public Task GotoHomeAsync()
        {
            lock (_NavigationLock)
            {
                if (_IsNavigating) 
                    return Task.CompletedTask;

                _IsNavigating = true;
            }
            // The leading // makes this an absolute Shell route, which resets the navigation stack
            // to MainPage instead of pushing onto it.
            return ExecuteNavigationAsync(() => Shell.Current.GoToAsync("//MainPage"));
        }

        /// <summary>
        /// Runs the navigation and then clears _IsNavigating. The finally block resets the flag
        /// even if the navigation throws; without it, every later navigation request would be
        /// dropped. The reset only happens after an extra 300 ms, so a request that arrives, for
        /// example, 100 ms after GoToAsync returns is still ignored. Exceptions from the navigation
        /// itself propagate to the caller.
        /// </summary>
        private async Task ExecuteNavigationAsync(Func<Task> navigationAction)
        {
            try
            {
                await navigationAction();
                // Petit délai pour laisser la navigation se terminer
                await Task.Delay(300);
            }
            finally
            {
                lock (_NavigationLock)
                {
                    _IsNavigating = false;
                }
            }

        }

        #endregion

        public Task OpenDialogAsync(Page page)
        {
            // Pushes the page onto the modal stack, and CloseDialogAsync pops the top modal page,
            // so calls should be paired. Neither of them goes through the _IsNavigating guard.
            return Shell.Current.Navigation.PushModalAsync(page);
        }

        public Task CloseDialogAsync()
        {
            return Shell.Current.Navigation.PopModalAsync();   
        }

        public Task CloseAppAsync()
        {
            // Only a WinUI window passes the as cast. On other platforms, or when no handler
            // exists yet, mainWindow is null and nothing is closed.
            var mainWindow = Application.Current?.Windows[0]?.Handler
               ?.PlatformView as Microsoft.UI.Xaml.Window;

            if (mainWindow != null)
            {
                mainWindow.Close();
            }

            return Task.CompletedTask;
        }


        /// <summary>
        /// Starts a new instance of the running executable before closing the main window. If
        /// ProcessPath is null or empty, no new instance starts, but the window is still closed.
        /// </summary>
        public Task RestartApplicationAsync()
        {
            // Récupère le chemin de l'EXE actuel
            var exePath = System.Environment.ProcessPath;

            // Lance une nouvelle instance
            if (!String.IsNullOrEmpty(exePath))
                System.Diagnostics.Process.Start(exePath);

            // Fermer l'application actuelle
            var mainWindow = Application.Current?.Windows[0]?.Handler
                ?.PlatformView as Microsoft.UI.Xaml.Window;
            mainWindow?.Close();

            return Task.CompletedTask;
        }


        /// <summary>
        /// Although it returns void, this starts a toast through ShowToastAsync and does not wait
        /// for it.
        /// </summary>
        public void ShowPopupAsync(string message, int durationInMS = 2000, string backColor = "#323232", string textColor = "White" )
        {
            ShowToastAsync(message, durationInMS, backColor, textColor);
        }

        /// <summary>
        /// Builds a full-page overlay: a half-transparent black Grid holding the view returned by
        /// viewFactory, placed in the page's root grid above its content. Pages that are not a
        /// ContentPage get no overlay, and exceptions are logged rather than thrown.
        /// </summary>
        protected Task OpenOverlayAsync(Func<OverlayHandle, ContentView?> viewFactory)
        {
            try
            {
                Page? currentPage = Shell.Current.CurrentPage;

                if (currentPage is not ContentPage page)
                    return Task.CompletedTask;

                Grid grid = GetOrWrapInGrid(page);

                Grid? overlayGrid = null;

                // The lambda captures the overlayGrid variable rather than its current null value,
                // so Close removes the grid that is assigned after the factory has run.
                OverlayHandle overlayHandle = new OverlayHandle(() => grid.Children.Remove(overlayGrid));

                var contentView = viewFactory(overlayHandle);

                // Overlay semi-transparent
                overlayGrid = new Grid
                {
                    BackgroundColor = Colors.Black.WithAlpha(0.5f),
                    ZIndex = 9999,
                };
                overlayGrid.Children.Add(contentView);
                overlayGrid.GestureRecognizers.Add(new TapGestureRecognizer());
                // RowSpan(10) is a CommunityToolkit markup extension. Spanning ten rows lets the
                // overlay cover a root grid with up to ten row definitions.
                overlayGrid.RowSpan(10);

                grid.Children.Add(overlayGrid);
            }
            catch (Exception ex)
            {
                _Logger.LogError(ex, $"[OpenOverlayAsync] Exception");
            }
            return Task.CompletedTask;
        }
    }

    /// <summary>
    /// Wraps the removal action created by OpenOverlayAsync. The constructor is internal, so only
    /// this assembly can create handles, and Close runs that action, which removes the overlay grid
    /// from the page's root grid.
    /// </summary>
    public sealed class OverlayHandle
    {
        private readonly Action _closeAction;

        internal OverlayHandle(Action closeAction)
        {
            _closeAction = closeAction;
        }

        public void Close() => _closeAction();
    }

    /// <summary>
    /// A toolkit popup pinned to the top centre, with a title row and a message row, each 20 high
    /// inside a popup 60 high. With autoClose true it closes itself DurationMs after opening. With
    /// autoClose false it shows an OK button in a second column 40 wide instead, and DurationMs is
    /// not used.
    /// </summary>
    public class TopPopup : CommunityToolkit.Maui.Views.Popup
    {
        public int DurationMs { get; }
        public TopPopup(string title, string message, double titleFontSize = 20, double messageFontSize = 16, int durationMs = 2000, Boolean autoClose = true)
        {
            DurationMs = durationMs;
            Padding = new Thickness(10, 0);
            Margin = new Thickness(4, 4);
            HeightRequest = 60;
            MaximumWidthRequest = 800;
            VerticalOptions = LayoutOptions.Start;
            HorizontalOptions = LayoutOptions.Center;

            // An unset UserAppTheme falls back to the theme requested by the system.
            var theme = Application.Current?.RequestedTheme;
            // Only an explicit Light theme gives a white background. Dark, Unspecified, or a null
            // Application.Current all give black.
            BackgroundColor = (theme == AppTheme.Light) ? Colors.White : Colors.Black;

            var label = new Label
            {
                Margin = 0,
                Padding = 0,
                Text = title,
                FontSize = titleFontSize,
                TextColor = (theme == AppTheme.Light) ? Colors.Black : Colors.White,
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.End,
            };

            var label2 = new Label
            {
                Padding = 0,
                Text = message,
                FontSize = messageFontSize,
                TextColor = (theme == AppTheme.Light) ? Colors.Black : Colors.White,
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center,
            };

            var okButton = new Button
            {
                Margin = new Thickness(4, 0),
                Text = "OK",
                BackgroundColor = Colors.LightGray,
                TextColor = Colors.Black,
                CornerRadius = 10,
                HeightRequest = 35,
                WidthRequest = 40,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center
            };


            var grid = new Grid
            {
                Padding = 0,
                ColumnSpacing = 10,
                RowDefinitions =
                {
                    new RowDefinition { Height = 20 },
                    new RowDefinition { Height = 20 }
                },
                VerticalOptions = LayoutOptions.Start,
                HorizontalOptions = LayoutOptions.Fill
            };


            if (autoClose == false)
            {
                // The star column takes the remaining width for the text, and the fixed column of
                // 40 matches the OK button's WidthRequest.
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = 40 });

                grid.Children.Add(okButton);
                grid.SetRowSpan(okButton, 2);
                grid.SetColumn(okButton, 1);

                // Click handlers
                okButton.Pressed += (s, e) => okButton.Opacity = 0.6;
                // Pressed and Released dim and restore the button as visual feedback, and Clicked
                // closes the popup.
                okButton.Released += (s, e) => okButton.Opacity = 1;
                okButton.Clicked += async (s, e) => { await this.CloseAsync(); };

                // Cuts the right padding from 10 to 4 so the button sits closer to the edge.
                Padding = new Thickness(10, 0, 4, 0);
            }

            grid.Children.Add(label);
            Grid.SetRow(label, 0);

            // A null or empty message lets the title span both rows, centred vertically. label2 is
            // still added to row 1 but shows no text.
            if (String.IsNullOrEmpty(message))
            {
                Grid.SetRowSpan(label, 2);
                label.VerticalOptions = LayoutOptions.Center;
            }


            grid.Children.Add(label2);
            Grid.SetRow(label2, 1);

            Content = grid;

            if (autoClose)
            {
                // The handler is subscribed only in auto-close mode, so a popup with an OK button
                // stays open until the button is clicked.
                Opened += OnOpened;
            }

        }


        /// <summary>
        /// The handler must be async void to match the event signature. Such a handler has no task
        /// for anyone to observe, so the empty catch stops an exception from CloseAsync from
        /// escaping onto the synchronization context.
        /// </summary>
        private async void OnOpened(object? sender, EventArgs e)
        {
            try
            {
                await Task.Delay(DurationMs);
                await this.CloseAsync();
            }
            catch
            {
            }
        }


    }
}
