// Stand-in for MAUI's platform host, Microsoft.Maui.MauiApplication, which exists only in the
// platform builds of MAUI (no workload here). Run gives MAUI a UI thread and the Essentials the app
// uses, builds the app through CreateMauiApp, makes it the current platform application, creates
// its window and the shell's pages, starts the app, activates the window and makes its first page appear (another when a browser opens its address), serves the web views
// they hold on 127.0.0.1 (printing each address), and those of each page pushed later (a dialog; served no more once
// popped), and blocks until the process is asked to stop.
using Microsoft.AspNetCore.Components.WebView.Maui;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Dispatching;
using Microsoft.Maui.Hosting;

namespace Microsoft.Maui;

public abstract class MauiApplication : IPlatformApplication
{
    public IServiceProvider Services { get; private set; }

    public IApplication Application { get; private set; }

    protected abstract MauiApp CreateMauiApp();

    public void Run(string[] args)
    {
        var dispatcher = new HostDispatcher();
        DispatcherProvider.SetCurrent(dispatcher);
        HostEssentials.Install(dispatcher);
        Page shown = null;
        var pageOf = new Dictionary<BlazorWebView, Page>();
        void Show(Page page)
        {
            if (page == null || page == shown)
                return;
            if (shown != null)
                SendDisappearing.Invoke(shown, null);
            SendAppearing.Invoke(shown = page, null);
        }
        async Task Serve(Page page)
        {
            foreach (var view in WebViews(page).Where(v => !pageOf.ContainsKey(v)).ToList())
            {
                pageOf[view] = page;
                Console.WriteLine($"{page.GetType().Name}: {await BlazorWebViewServer.ServeAsync(view, Services)}");
            }
        }
        var pages = dispatcher.Invoke(() =>
        {
            var app = CreateMauiApp();
            Services = app.Services;
            IPlatformApplication.Current = this;
            Application = Services.GetService<IApplication>();
            var window = Application?.CreateWindow(new ActivationState(new MauiContext(Services)));
            var pages = ShownPages(window as Window).ToList();
            // As a platform does once the window is on screen: the app starts (OnStart) and the window is activated.
            window?.Created();
            window?.Activated();
            // As a platform shows one page at a time: the first page appears now, another when a browser opens its address.
            Show(pages.FirstOrDefault());
            if ((window as Window)?.Page is Shell shell)
            {
                // A page pushed later (a dialog, modal or not) is served as the shell's are; once popped, it is served
                // no more, and if it was the one shown, the page now on top appears.
                shell.Navigated += (_, _) =>
                {
                    var open = pages.Concat(shell.Navigation.NavigationStack).Concat(shell.Navigation.ModalStack).ToHashSet();
                    foreach (var view in pageOf.Keys.Where(v => !open.Contains(pageOf[v])).ToList())
                    {
                        pageOf.Remove(view);
                        _ = BlazorWebViewServer.StopAsync(view);
                    }
                    if (!open.Contains(shown))
                        Show(shell.CurrentPage);
                    _ = Serve(shell.CurrentPage);
                };
            }
            return pages;
        });
        // Raised as a view's components start rendering, on the UI thread: the page appears before they render.
        BlazorWebViewServer.Opened += view => Show(pageOf.GetValueOrDefault(view));
        foreach (var page in pages)
            dispatcher.Invoke(() => Serve(page)).GetAwaiter().GetResult();

        var stopped = new ManualResetEventSlim();
        Console.CancelKeyPress += (_, e) =>
        {
            e.Cancel = true;
            stopped.Set();
        };
        AppDomain.CurrentDomain.ProcessExit += (_, _) => stopped.Set();
        // The web views' hosts take SIGTERM for themselves and stop only their servers: the process stops here too.
        using var terminate = System.Runtime.InteropServices.PosixSignalRegistration.Create(
            System.Runtime.InteropServices.PosixSignal.SIGTERM, _ => stopped.Set());
        stopped.Wait();
    }

    static readonly System.Reflection.MethodInfo SendAppearing =
        typeof(Page).GetMethod("SendAppearing", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic, Type.EmptyTypes)!;

    static readonly System.Reflection.MethodInfo SendDisappearing =
        typeof(Page).GetMethod("SendDisappearing", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic, Type.EmptyTypes)!;

    /// <summary>The window's page; for a shell, the page of each of its contents.</summary>
    static IEnumerable<Page> ShownPages(Window window)
    {
        if (window?.Page is not Shell shell)
            return window?.Page is null ? Array.Empty<Page>() : new[] { window.Page };
        return shell.Items.SelectMany(i => i.Items).SelectMany(s => s.Items)
            .Select(c => ((IShellContentController)c).GetOrCreateContent());
    }

    static IEnumerable<BlazorWebView> WebViews(IVisualTreeElement element) =>
        element.GetVisualChildren().SelectMany(c => c is BlazorWebView view ? new[] { view } : WebViews(c));
}
