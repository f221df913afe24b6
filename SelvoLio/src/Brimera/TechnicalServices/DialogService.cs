using SelvoLio.ViewModels;
using CommunityToolkit.Maui.Markup;
using Microsoft.Extensions.Logging;
using Microsoft.Maui.Controls.Shapes;
#if WINDOWS
using Microsoft.Web.WebView2.Core;
#endif
using System.Diagnostics;
using System.Linq;
using System.Runtime.InteropServices;
#if WINDOWS
using Windows.Foundation.Collections;
#endif

namespace Brimera.TechnicalServices
{
    /// <summary>
    /// Shared UI service for alerts, toasts, guarded Shell navigation, modal pages, app
    /// close/restart and dimmed overlay dialogs. Overlay state (cache, depth counter) is static, so
    /// it is shared by every instance of this service.
    /// </summary>
    public class DialogService : IDialogService
    {
        private const int OverlayZIndex = 9999;

        /// <summary>
        /// Guarded by _NavigationLock; true from the moment a navigation is accepted until 300 ms
        /// after it completes, so a second tap in that window is dropped.
        /// </summary>
        private bool _IsNavigating = false;
        private readonly ILogger<DialogService> _Logger;
        private readonly object _NavigationLock = new();

        public DialogService(ILogger<DialogService> logger) => this._Logger = logger;

        public virtual Task DisplayAlertAsync(string title, string message, string cancel)
           => Shell.Current.DisplayAlertAsync(title, message, cancel);

        public virtual Task<bool> DisplayConfirmationAsync(string title, string message, string accept, string cancel)
            => Shell.Current.DisplayAlertAsync(title, message, accept, cancel);

        public Task DisplayInformationAsync(string message)
         => DisplayAlertAsync(Brimera.Objects.Services.Resources.Languages.BrimeraRes.Information,
                message,
                Brimera.Objects.Services.Resources.Languages.BrimeraRes.Ok);



        public virtual Task ShowToastAsync(
            string message,
            int durationMs = 2000,
            string backcolor = "#323232",
            string textcolor = "White",
            Action<bool?>? callback = null)
        {
            // Explicit null from a caller bypasses the optional-parameter defaults, so the
            // defaults are reapplied here to keep Color.Parse and FromArgb from receiving null.
            backcolor ??= "#323232";
            textcolor ??= "White";

            var label = new Label
            {
                Text = message,
                FontSize = 16,
                TextColor = Microsoft.Maui.Graphics.Color.Parse(textcolor),
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center
            };

            View content = label;

            // Shared by the undo button and the timeout so the callback fires at most once: false
            // when the user undoes, true when the toast simply expires.
            bool callbackInvoked = false;
            // Cancelling this token ends the display delay early, so an undone toast fades out at
            // once and skips the timeout callback.
            var cts = new CancellationTokenSource();

            if (callback != null)
            {
                var cancelButton = new Button
                {
                    Text = "Annuler ?",
                    BackgroundColor = Colors.Transparent,
                    TextColor = Microsoft.Maui.Graphics.Color.Parse(textcolor),
                    FontAttributes = FontAttributes.Bold,
                    Padding = new Thickness(10, 0),
                    Command = new Command(() =>
                    {
                        // A second tap on the undo button, or a tap after the timeout has already
                        // reported true, must not call the callback again.
                        if (callbackInvoked) 
                            return;
                        callbackInvoked = true;
                        callback(false);
                        cts.Cancel();
                    })
                };

                var stack = new HorizontalStackLayout
                {
                    Spacing = 12,
                    VerticalOptions = LayoutOptions.Center
                };
                stack.Children.Add(label);
                stack.Children.Add(cancelButton);
                content = stack;
            }

            var toast = new Border
            {
                BackgroundColor = Microsoft.Maui.Graphics.Color.FromArgb(backcolor),
                StrokeShape = new Microsoft.Maui.Controls.Shapes.RoundRectangle { CornerRadius = 15 },
                Stroke = Colors.Transparent,
                Padding = new Thickness(20, 8),
                Margin = new Thickness(20, 10, 20, 10),
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Start,
                MaximumWidthRequest = 600,
                ZIndex = 9999,
                InputTransparent = callback == null,
                Opacity = 0.0,
                Content = content
            };

            // Returns as soon as the toast is queued; the callback, not this task, reports whether
            // the toast timed out or was undone.
            return ShowToastViewAsync(toast, durationMs, onTimedOut: () =>
            {
                if (!callbackInvoked)
                {
                    callbackInvoked = true;
                    callback?.Invoke(true);
                }
            }, cancellationToken: cts.Token);
        }

        protected Task ShowToastViewAsync(View toastView, int durationMs = 2000, Action? onTimedOut = null, CancellationToken cancellationToken = default)
        {
            // Deferred to the main thread because the page's visual tree is mutated; the returned
            // task completes before the toast is even added.
            MainThread.BeginInvokeOnMainThread(() =>
            {
                try
                {
                    // Shell pages that are not ContentPage cannot be wrapped in a grid, so no
                    // toast is shown on them.
                    if (Shell.Current.CurrentPage is not ContentPage currentPage)
                        return;

                    Grid grid = GetOrWrapInGrid(currentPage);
                    toastView.ZIndex = 9999;
                    toastView.Opacity = 0.0;
                    grid.Children.Add(toastView);
                    // In a multi-row page grid the toast would otherwise sit only in row 0;
                    // spanning all rows lets VerticalOptions place it relative to the whole page.
                    if (grid.RowDefinitions.Count > 1)
                        Grid.SetRowSpan(toastView, grid.RowDefinitions.Count);

                    // Fire-and-forget: the animation and removal run on their own, and their
                    // failures are swallowed inside AnimateToastAsync.
                    _ = AnimateToastAsync(toastView, grid, durationMs, onTimedOut, cancellationToken);
                }
                catch
                {
                    // fallback silently if something goes wrong
                }
            });
            return Task.CompletedTask;
        }

        /// <summary>
        /// Ensures the page has a Grid root so overlays and toasts can be layered over the content
        /// by ZIndex. The first call permanently replaces a non-Grid content with a Grid holding
        /// it; a null content gives an empty Grid.
        /// </summary>
        protected static Grid GetOrWrapInGrid(ContentPage page)
        {
            if (page.Content is Grid existingGrid)
                return existingGrid;

            var newGrid = new Grid();
            var originalContent = page.Content;
            page.Content = newGrid;

            if (originalContent != null)
                newGrid.Children.Add(originalContent);

            return newGrid;
        }

        protected static async Task AnimateToastAsync(VisualElement toast, Grid grid, int durationMs, Action? onTimedOut = null, CancellationToken cancellationToken = default)
        {

            try
            {
                // Toasts start at opacity 0, so this fade-in makes them visible.
                await toast.FadeToAsync(1, 200, Easing.CubicIn);

                try
                {
                    // A cancelled token throws TaskCanceledException here, which skips onTimedOut
                    // but still falls through to the fade-out and removal below.
                    await Task.Delay(durationMs, cancellationToken);
                    onTimedOut?.Invoke();
                }
                catch (TaskCanceledException)
                {
                    // User pressed cancel - skip timeout callback
                }

                // Removal happens after the fade-out in both the timeout and undo paths, so the
                // toast never disappears abruptly.
                await toast.FadeToAsync(0, 300, Easing.CubicOut);
                grid.Children.Remove(toast);
            }
            catch
            {
                // On ignore silencieusement
            }
        }

        public Task GotoAsync(string route, bool animate = true)
        {
            // Check-and-set under the lock so two near-simultaneous taps cannot both start a
            // navigation; the loser returns a completed task without navigating.
            lock (_NavigationLock)
            {
                if (_IsNavigating)
                {
                    return Task.CompletedTask;
                }
                _IsNavigating = true;
            }

            // Animation needs both the caller's request and the global setting.
            return ExecuteNavigationAsync(() => Shell.Current.GoToAsync(new ShellNavigationState(route), animate && Brimera.ApplicationObjects.SystemConfig.EnableAnimations));
        }

        public Task GotoAsync(string route, Dictionary<string, object> parameters, bool animate = true)
        {
            lock (_NavigationLock)
            {
                if (_IsNavigating)
                {
                    return Task.CompletedTask;
                }
                _IsNavigating = true;
            }

            return ExecuteNavigationAsync(() => Shell.Current.GoToAsync(new ShellNavigationState(route), animate && Brimera.ApplicationObjects.SystemConfig.EnableAnimations, parameters));
        }

        public Task GoBackwardAsync()
        {
            lock (_NavigationLock)
            {
                if (_IsNavigating)
                {
                    return Task.CompletedTask;
                }
                _IsNavigating = true;
            }

            // Relative ".." pops one level; the global animation setting is not applied on this
            // path.
            return ExecuteNavigationAsync(() => Shell.Current.GoToAsync(new ShellNavigationState("..")));
        }

        public Task GotoHomeAsync()
        {
            lock (_NavigationLock)
            {
                if (_IsNavigating)
                {
                    return Task.CompletedTask;
                }
                _IsNavigating = true;
            }

            // Absolute route: "//" resets the Shell stack to MainPage instead of pushing onto it.
            return ExecuteNavigationAsync(() => Shell.Current.GoToAsync("//MainPage"));
        }

        private async Task ExecuteNavigationAsync(Func<Task> navigationAction)
        {
            try
            {
                await navigationAction();
                // Keeps the guard raised briefly after the transition so taps landing during the
                // page change are still ignored.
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

        public Task OpenDialogAsync(Page page)
        {
            bool animate = Brimera.ApplicationObjects.SystemConfig.EnableAnimations;
            // Uses the App's own modal push when available so that any handling it adds applies;
            // otherwise falls back to the Shell navigation stack.
            if (Microsoft.Maui.Controls.Application.Current is SelvoLio.App app)
                return app.PushModalAsync(page, animate);
            return Shell.Current.Navigation.PushModalAsync(page, animate);
        }

        /// <summary>
        /// Times page construction separately from attach and render, then opens the page the same
        /// way as the Page overload.
        /// </summary>
        public Task OpenDialogAsync(Func<Page> pageFactory)
        {
            Stopwatch watch = Stopwatch.StartNew();
            Page page = pageFactory();
            long prepareMs = watch.ElapsedMilliseconds;

            TraceDialogTiming(page, watch, prepareMs);
            return OpenDialogAsync(page);
        }

        private void TraceDialogTiming(Page page, Stopwatch watch, long prepareMs)
        {
            EventHandler? onLoaded = null;
            onLoaded = (_, _) =>
            {
                // Unsubscribes on first Loaded so a page shown again is not logged twice and the
                // handler does not keep the stopwatch alive.
                page.Loaded -= onLoaded;
                long attachedMs = watch.ElapsedMilliseconds;
                // Loaded fires during the element's own load; dispatching defers the final reading
                // to the next UI cycle, after rendering.
                page.Dispatcher.Dispatch(() =>
                {
                    _Logger.LogInformation(
                        "[Dialog] {View} : {Prepare} ms preparation, {Attached} ms attache, {Rendered} ms rendu",
                        page.GetType().Name, prepareMs, attachedMs, watch.ElapsedMilliseconds);
                });
            };
            page.Loaded += onLoaded;
        }

        public Task CloseDialogAsync()
        {
            var nav = Shell.Current.Navigation;
            // Popping with an empty modal stack would throw, so closing with nothing open is a
            // no-op.
            if (nav.ModalStack.Count == 0)
                return Task.CompletedTask;
            return nav.PopModalAsync(Brimera.ApplicationObjects.SystemConfig.EnableAnimations);
        }

        public Task CloseAppAsync()
        {
            // Closing the first native WinUI window ends the app when it is the only window; with
            // no window or handler nothing happens.
#if WINDOWS
            var window = Microsoft.Maui.Controls.Application.Current?.Windows[0]?.Handler?.PlatformView as Microsoft.UI.Xaml.Window;
            window?.Close();
#else
            // Off Windows the first MAUI window is closed through the application.
            if (Microsoft.Maui.Controls.Application.Current is { Windows.Count: > 0 } application)
                application.CloseWindow(application.Windows[0]);
#endif
            return Task.CompletedTask;
        }

        public Task RestartApplicationAsync()
        {
            // A new process is launched before the current window closes, so both briefly run; if
            // the path is unknown, this only closes the app.
            var path = Environment.ProcessPath;
            if (!string.IsNullOrEmpty(path))
            {
                System.Diagnostics.Process.Start(path);
            }

#if WINDOWS
            var window = Microsoft.Maui.Controls.Application.Current?.Windows[0]?.Handler?.PlatformView as Microsoft.UI.Xaml.Window;
            window?.Close();
#else
            if (Microsoft.Maui.Controls.Application.Current is { Windows.Count: > 0 } application)
                application.CloseWindow(application.Windows[0]);
#endif
            return Task.CompletedTask;
        }

        public void ShowPopupAsync(string message, int durationInMS = 2000, string backColor = "#323232", string textColor = "White")
        {
            // Fire-and-forget wrapper: no undo button, and the caller cannot observe completion.
            _ = ShowToastAsync(message, durationInMS, backColor, textColor, null);
        }

        // Le BlazorWebView est un contrôle natif (WebView2) au rendu matériel hardware.
        // Il n'est PAS composité par le compositeur Mica/WinUI3 comme un MAUI Grid.
        // Un overlay MAUI (BoxView ZIndex=9999) s'affiche donc DERRIÈRE le BlazorWebView
        // et n'est jamais visible. D'où ce flag :
        // tant qu'il est à true, le conteneur Blazor du kiosque cède le curseur
        // afin que le overlay MAUI natif reçoive
        // les clics directement, sans passer par l'interop JS. 
        private static int S_NativeOverlayDepth;

        /// <summary>
        /// Read by the kiosk Blazor container to decide whether to yield input to a native overlay.
        /// </summary>
        public static bool IsNativeOverlayVisible
        {
            get
            {
                if (Volatile.Read(ref S_NativeOverlayDepth) <= 0)
                    return false;

                // Auto-heal : un overlay peut disparaître hors de ce service
                // (la Grid peut être vidée sans passer par OverlayHandle ni
                // LeaveNativeOverlay). Le flag ne doit alors plus masquer
                // le curseur : on vérifie qu'un overlay MAUI est
                // réellement monté. aucun overlay visible → flag remis à 0
                if (Shell.Current?.CurrentPage is not ContentPage page || page.Content is not Grid layer)
                    return true;

                // An overlay is recognised by shape: a Grid at OverlayZIndex whose first child is
                // a ContentView, which is what both overlay builders produce.
                bool anyOverlay = layer.Children.OfType<Grid>()
                    .Any(child => child.ZIndex == OverlayZIndex
                                  && child.Children.FirstOrDefault() is ContentView);

                if (!anyOverlay)
                    Interlocked.Exchange(ref S_NativeOverlayDepth, 0);

                return anyOverlay;
            }
        }
        // False si aucun overlay de dialogue n'est ouvert, sinon exécute le
        // CancelCommand de la vue. Utilisé par l'interception BackButtonPressed
        // du MainPage : un overlay de dialogue doit se fermer sur retour
        // matériel AVANT que le canGoBack du BlazorWebView déclenche la
        // navigation arrière native.
        public static bool TryHandleOverlayBack(ContentPage page)
        {
            // Only pages with a Grid root can host overlays.
            if (page.Content is not Grid layer)
                return false;

            // LastOrDefault takes the most recently added overlay, so nested overlays close top
            // first.
            var overlayGrid = layer.Children.OfType<Grid>()
                .LastOrDefault(child => child.ZIndex == OverlayZIndex
                                        && child.Children.FirstOrDefault() is ContentView);
            if (overlayGrid?.Children.FirstOrDefault() is not ContentView view)
                return false;

            System.Windows.Input.ICommand? command = view.BindingContext switch
            {
                // "CancelCommand" est la convention de nommage utilisée partout pour
                // le bouton Annuler/Back des overlays. On le résout ici sans devenir
                // du câblage par dialogue
                CarreTabLoginOverlayViewModel vm => vm.CancelCommand,
                MessageBoxOverlayViewModel vm => vm.CancelCommand,
                KeyboardOverlayViewModel vm => vm.CancelCommand,
                ChoiceOverlayViewModel vm => vm.CancelCommand,
                MultiSelectChoiceOverlayViewModel vm => vm.CancelCommand,
                ChoiceMachineOverlayViewModel vm => vm.CancelCommand,
                NumericOverlayViewModel vm => vm.CancelCommand,
                TimeInputOverlayViewModel vm => vm.CancelCommand,
                IdentificationWindowsOverlayViewModel vm => vm.CancelCommand,
                _ => null
            };
            // Returns true even if the view model is unknown or the command cannot execute, so
            // back is consumed while any overlay is shown rather than navigating underneath it.
            if (command?.CanExecute(null) == true)
                command.Execute(null);

            return true;
        }
        private static void EnterNativeOverlay() => Interlocked.Increment(ref S_NativeOverlayDepth);
        private static void LeaveNativeOverlay()
        {
            // Clamped at zero so an extra close, or a close after auto-heal reset the counter,
            // cannot leave a negative depth that would hide the next overlay.
            if (Interlocked.Decrement(ref S_NativeOverlayDepth) < 0)
                Interlocked.Exchange(ref S_NativeOverlayDepth, 0);
        }

        /// <summary>
        /// Detecte les dialogs dont le contenu a besoin de scroller. Le cache
        /// des overlays partage l'instance entre ouvertures, donc son ScrollView
        /// garde son offset d'une ouverture a l'autre. Ces dialogs sortent du
        /// cache et passent par une vue neuve a chaque ouverture.
        /// La detection se fait par le visual tree plutot que par un type test :
        /// un dialog peut integrer le ScrollView dans un Border (styling) sans
        /// en etre une sous-classe, et un test de type le raterait.
        /// </summary>
        private static bool ContainsScrollView(Element element)
        {
            // Only Content of ContentView and Border and the children of Layouts are walked; a
            // ScrollView nested inside other containers is not found.
            return element switch
            {
                ScrollView => true,
                ContentView cv when cv.Content is not null => ContainsScrollView(cv.Content),
                Microsoft.Maui.Controls.Border b when b.Content is not null => ContainsScrollView(b.Content),
                Layout layout => layout.Children.Any(child => child is Element e && ContainsScrollView(e)),
                _ => false
            };
        }

        /// <summary>
        /// Ouverture scrollee en haut :
        /// CollectionView : remise a zero explicite de l'Offset ; sans rebinding,
        /// il est maintenu entre ouvertures (ex. scroll en bas a la derniere
        /// ouverture -> a la suivante le contenu s'affiche decale).
        /// </summary>
        private static void ResetScrollPositions(Element element)
        {
            // Item index 0 at the start, without animation; skipped when there are no items, since
            // scrolling an unbound list has nothing to target.
            if (element is CollectionView collection && collection.ItemsSource is not null)
                collection.ScrollTo(0, -1, ScrollToPosition.Start, animate: false);

            switch (element)
            {
                case Microsoft.Maui.Controls.ContentView cv when cv.Content is not null:
                    ResetScrollPositions(cv.Content);
                    break;
                case Microsoft.Maui.Controls.Border b when b.Content is not null:
                    ResetScrollPositions(b.Content);
                    break;
                case Layout layout:
                    foreach (var child in layout.Children.OfType<Element?>())
                        if (child is not null) ResetScrollPositions(child);
                    break;
            }
        }

        private void TraceOverlayTiming(string name, Grid overlayGrid, Stopwatch watch, long prepareMs)
        {
            var view = overlayGrid.Children.Count > 0 ? overlayGrid.Children[0] as VisualElement : null;
            if (view is null) return;
            EventHandler? onLoaded = null;
            onLoaded = (_, _) =>
            {
                view.Loaded -= onLoaded;
                // Loaded est leve en plein OnLoaded() de l'element : le rendu
                // reel est termine au cycle UI suivant.
                long attachedMs = watch.ElapsedMilliseconds;
                view.Dispatcher.Dispatch(() =>
                {
                    _Logger.LogInformation(
                        "[Overlay] {View} : {Prepare} ms preparation, {Attached} ms attache, {Rendered} ms rendu",
                        name, prepareMs, attachedMs, watch.ElapsedMilliseconds);
                });
            };
            view.Loaded += onLoaded;
        }

        /// <summary>
        /// One overlay Grid per view type, reused across openings; static, so shared by all service
        /// instances and kept for the process lifetime.
        /// </summary>
        private static readonly Dictionary<Type, Grid> S_OverlayCache = new();
        /// <summary>
        /// Types found to contain a ScrollView are remembered so they are never built for the cache
        /// again.
        /// </summary>
        private static readonly HashSet<Type> S_ScrollableOverlays = new();

        // Retourne null pour les overlays scrollables (sortent du cache)
        private static Grid? BuildCachedOverlay<TView>() where TView : ContentView, new()
        {
            if (S_ScrollableOverlays.Contains(typeof(TView)))
                return null;

            if (S_OverlayCache.TryGetValue(typeof(TView), out var cached))
                return cached;

            var overlay = new Grid
            {
                BackgroundColor = Microsoft.Maui.Graphics.Color.FromRgba(0, 0, 0, 0.5),
                ZIndex = OverlayZIndex,
                Children = { new TView() }
            };
            // An empty tap recognizer makes the dimmed backdrop swallow taps so they do not reach
            // the page behind.
            overlay.GestureRecognizers.Add(new TapGestureRecognizer());
            // Ten rows is the assumed maximum of page grid rows; a page with more would leave rows
            // uncovered.
            overlay.RowSpan(10); // grille plein ecran : couvre toutes les lignes de la safe area
            // The probe instance is discarded; scrollable types are later built fresh on each
            // opening.
            if (overlay.Children[0] is Element content && ContainsScrollView(content))
            {
                S_ScrollableOverlays.Add(typeof(TView)); // sort du cache
                return null;
            }
            S_OverlayCache[typeof(TView)] = overlay;
            return overlay;
        }

        /// <summary>
        /// Prépare au démarrage l'instance des dialogs cachables (sans scroll) :
        /// première création, render handler, layout et binding sont exécutés
        /// pendant l'écran de veille au lieu d'être payés au premier affichage.
        /// Les overlays scrollables ne sont jamais mis en cache.
        /// </summary>
        protected bool WarmUpOverlay<TView>() where TView : ContentView, new()
        {
            try
            {
                var watch = Stopwatch.StartNew();
                // null means the type is scrollable and was not cached; it is still logged so
                // startup timing covers it.
                bool cached = BuildCachedOverlay<TView>() != null;
                _Logger.LogInformation("[Warmup] {View} : {Elapsed} ms{Skipped}",
                    typeof(TView).Name, watch.ElapsedMilliseconds,
                    cached ? string.Empty : " (non cachable, ScrollView)");
                return cached;
            }
            catch (Exception ex)
            {
                _Logger.LogError(ex, "[Warmup] {View} : echec", typeof(TView).Name);
                return false;
            }
        }

        /// <summary>
        /// Ouvre un overlay en réutilisant une instance de vue cachée,
        /// pour les dialogs sans contenu scrollable.
        /// Le binding context est recréé à chaque ouverture
        /// ; les overlays scrollables délèguent à OpenOverlayAsync (nouvelle instance).
        /// </summary>
        protected Task OpenCachedOverlayAsync<TView>(Func<OverlayHandle, object> bindingContextFactory)
            where TView : ContentView, new()
        {
            // Scrollables : nouvelle instance a chaque ouverture, ouverture
            // differee d'un cycle UI par OpenOverlayAsync.
            if (S_ScrollableOverlays.Contains(typeof(TView)))
                return OpenOverlayAsync(handle =>
                {
                    var view = new TView { BindingContext = bindingContextFactory(handle) };
                    return view;
                });

            try
            {
                if (Shell.Current.CurrentPage is not ContentPage page)
                    return Task.CompletedTask;
                var watch = Stopwatch.StartNew();
                var grid = GetOrWrapInGrid(page);
                var overlayGrid = BuildCachedOverlay<TView>();
                if (overlayGrid is null)
                    return OpenOverlayAsync(handle =>
                    {
                        var view = new TView { BindingContext = bindingContextFactory(handle) };
                        return view;
                    });

                // retrait de la grille de l'ouverture précédente
                (overlayGrid.Parent as Layout)?.Remove(overlayGrid);
                var view = (ContentView)overlayGrid.Children[0];
                // Ensures the close action decrements the overlay depth only once, even if the
                // handle is invoked repeatedly.
                bool counted = false;
                // This close runs synchronously on the caller's thread, unlike the deferred close
                // used for non-cached overlays.
                var handle = new OverlayHandle(() =>
                {
                    HideSoftInput(overlayGrid);
                    (overlayGrid.Parent as Layout)?.Remove(overlayGrid);
                    if (counted) { counted = false; LeaveNativeOverlay(); }
                });
                // Le binding context est recrée à chaque ouverture :
                // l'instance est réutilisée, mais les états internes du VM sont
                // remis à neuf  
                view.BindingContext = bindingContextFactory(handle);

                ResetScrollPositions(view); // offset des collections du dialog
                long prepareMs = watch.ElapsedMilliseconds; // création de l'instance ~0 ms (cache)
                grid.Children.Add(overlayGrid);
                // Set before incrementing so a close can only undo a count that was actually
                // taken.
                counted = true;
                EnterNativeOverlay();
                TraceOverlayTiming($"{typeof(TView).Name} (cache)", overlayGrid, watch, prepareMs);
            }
            catch (Exception ex)
            {
                _Logger.LogError(ex, "[OpenCachedOverlayAsync] Exception");
            }
            return Task.CompletedTask;
        }

        private static Thickness GetSafeAreaPadding()
        {
            if (Microsoft.Maui.Controls.Application.Current?.Resources.TryGetValue("PageSafeAreaPadding", out var res) == true
                && res is Thickness t)
                return t;
            return new Thickness(0);
        }

        // La marge negative annule le padding du parent
        // permettant au overlay grid de remonter dans la zone masquée par la status bar. Le padding, lui,
        // décale le contenu interne pour le dégager sous la barre.
        private static Thickness GetSafeAreaNegativeMargin()
        {
            if (Microsoft.Maui.Controls.Application.Current?.Resources.TryGetValue("PageSafeAreaNegativeMargin", out var res) == true
                && res is Thickness t)
                return t;
            return new Thickness(0);
        }

        protected Task OpenOverlayAsync(Func<OverlayHandle, ContentView> viewFactory)
        {
            // Ouverture différée au prochain cycle du thread principal.
            MainThread.BeginInvokeOnMainThread(() => OpenOverlayCore(viewFactory));
            return Task.CompletedTask;
        }

        private void OpenOverlayCore(Func<OverlayHandle, ContentView> viewFactory)
        {
            // La factory reçoit un handle valide dès sa création : elle peut créer la
            // vue et le VM sans l'assigner. L'assignation est le contrat, DialogService
            // n'en connaît pas le mécanisme (BindingContext, bind ou vue prête à l'emploi).
            try
            {
                if (Shell.Current.CurrentPage is not ContentPage page)
                    return;

                var watch = Stopwatch.StartNew();
                var grid = GetOrWrapInGrid(page);
                Grid? overlayGrid = null;
                bool counted = false;

                // The close action captures overlayGrid, which is assigned only after the factory
                // returns; the deferred dispatch means it is normally set by then, and a null grid
                // is tolerated.
                var handle = new OverlayHandle(() =>
                {
                    MainThread.BeginInvokeOnMainThread(() =>
                    {
                        HideSoftInput(overlayGrid);
                        grid.Children.Remove(overlayGrid);
                        if (counted) { counted = false; LeaveNativeOverlay(); }
                    });
                });

                var view = viewFactory(handle);
                long prepareMs = watch.ElapsedMilliseconds;

                // Unlike the cached overlay, this one applies the safe-area margin and padding so
                // it covers the status-bar region.
                overlayGrid = new Grid
                {
                    BackgroundColor = Microsoft.Maui.Graphics.Color.FromRgba(0, 0, 0, 0.5),
                    ZIndex = OverlayZIndex,
                    Margin = GetSafeAreaNegativeMargin(), // l'overlay Grid remonte dans la safe area
                    Padding = GetSafeAreaPadding(), // le contenu reste sous la barre
                    Children = { view }
                };
                overlayGrid.GestureRecognizers.Add(new TapGestureRecognizer());
                overlayGrid.RowSpan(10); // grille plein ecran : couvre toutes les lignes de la safe area

                grid.Children.Add(overlayGrid);
                counted = true;
                EnterNativeOverlay();
                TraceOverlayTiming(view.GetType().Name, overlayGrid, watch, prepareMs);
            }
            catch (Exception ex)
            {
                _Logger.LogError(ex, "[OpenOverlayAsync] Exception");
            }
        }

        protected static void HideSoftInput(Grid? overlayGrid)
        {
            if (overlayGrid == null) return;

            // Unfocusing text inputs before removal lets the on-screen keyboard close instead of
            // remaining over the page.
            foreach (var element in overlayGrid.GetVisualTreeDescendants().OfType<VisualElement>())
            {
                if (element is ITextInput && element.IsFocused)
                    element.Unfocus();
            }
        }
    }
}
