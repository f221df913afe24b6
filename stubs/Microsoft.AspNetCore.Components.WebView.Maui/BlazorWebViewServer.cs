// Stand-in for the renderer of Microsoft.AspNetCore.Components.WebView.Maui, which no registry here
// serves and which needs a native web view: each BlazorWebView is served over HTTP on 127.0.0.1,
// with ASP.NET Core's interactive server rendering, so that a browser shows it. Its host page comes
// from the app's web root, its root components render where their selectors point, on the app's UI
// thread (the view's dispatcher), and their services are the app's own (the same singletons; scoped
// ones live per browser connection). A view whose page has gone stops being served.
using System.Collections.Concurrent;
using System.Reflection;
using System.Text.RegularExpressions;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http.HttpResults;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Hosting.Server;
using Microsoft.AspNetCore.Hosting.Server.Features;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.SignalR;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.FileProviders;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;

namespace Microsoft.AspNetCore.Components.WebView.Maui;

public static class BlazorWebViewServer
{
    static readonly ConcurrentDictionary<string, BlazorWebView> Views = new();
    static readonly ConcurrentDictionary<BlazorWebView, WebApplication> Servers = new();
    static IServiceCollection _AppServices;
    static HashSet<ServiceDescriptor> _WebViewOnly = new();

    internal static void UseAppServices(IServiceCollection services, IEnumerable<ServiceDescriptor> webViewOnly)
    {
        _AppServices = services;
        _WebViewOnly = new HashSet<ServiceDescriptor>(webViewOnly);
    }

    internal static BlazorWebView Find(string key) => Views.TryGetValue(key, out var view) ? view : null;

    /// <summary>A browser opened the view's address: the view is now the one on screen.</summary>
    public static event Action<BlazorWebView> Opened;

    /// <summary>Serves the view on 127.0.0.1, on a free port, and returns its address.</summary>
    public static async Task<string> ServeAsync(BlazorWebView view, IServiceProvider appServices)
    {
        var key = Guid.NewGuid().ToString("N");
        Views[key] = view;
        var builder = WebApplication.CreateBuilder(new WebApplicationOptions
        {
            ApplicationName = Assembly.GetEntryAssembly()?.GetName().Name,
            ContentRootPath = AppContext.BaseDirectory,
            EnvironmentName = Environments.Development,
        });
        builder.WebHost.UseStaticWebAssets();
        builder.WebHost.UseUrls("http://127.0.0.1:0");
        builder.Logging.SetMinimumLevel(LogLevel.Warning);
        builder.Services.AddRazorComponents().AddInteractiveServerComponents();
        builder.Services.AddSignalR(options => options.AddFilter(new UiThreadCircuits(view.Dispatcher)));
        if (_AppServices != null && appServices != null)
        {
            // What the web host registers itself (its environment, logging, navigation, scripts) stays its own.
            var own = builder.Services.Select(d => d.ServiceType).ToHashSet();
            foreach (var d in _AppServices.Where(d => !_WebViewOnly.Contains(d) && !own.Contains(d.ServiceType)).ToList())
                builder.Services.Add(Forward(d, appServices));
        }
        var app = builder.Build();

        var webRoot = Path.Combine(AppContext.BaseDirectory, "wwwroot");
        app.UseStaticFiles(new StaticFileOptions
        {
            FileProvider = new CompositeFileProvider(view.CreateFileProvider(webRoot), app.Environment.WebRootFileProvider),
            ServeUnknownFileTypes = true,
        });
        app.UseAntiforgery();
        app.MapRazorComponents<HostDocument>().AddInteractiveServerRenderMode();
        app.MapFallback(() => new RazorComponentResult<HostDocument>(new Dictionary<string, object> { [nameof(HostDocument.View)] = key }));

        view.RaiseInitializing();
        Servers[view] = app;
        await app.StartAsync();
        var address = app.Services.GetRequiredService<IServer>().Features.Get<IServerAddressesFeature>().Addresses.First();
        view.RaiseInitialized();
        return address.TrimEnd('/') + (string.IsNullOrEmpty(view.StartPath) ? "/" : view.StartPath);
    }

    /// <summary>The view's page has gone: its server stops, as a web view goes with its page.</summary>
    public static async Task StopAsync(BlazorWebView view)
    {
        if (!Servers.TryRemove(view, out var app))
            return;
        await app.StopAsync();
        await app.DisposeAsync();
    }

    /// <summary>A singleton of the app is the app's own instance; other registrations are created here per connection.</summary>
    static ServiceDescriptor Forward(ServiceDescriptor d, IServiceProvider app)
    {
        if (d.Lifetime != ServiceLifetime.Singleton || d.ServiceType.ContainsGenericParameters)
            return d;
        var type = d.ServiceType;
        return d.IsKeyedService
            ? ServiceDescriptor.KeyedSingleton(type, d.ServiceKey, (_, k) => app.GetRequiredKeyedService(type, k))
            : ServiceDescriptor.Singleton(type, _ => app.GetRequiredService(type));
    }

    /// <summary>
    /// As a BlazorWebView renders on its app's UI thread: before a browser connection's calls reach its circuit, the
    /// circuit's renderer is given the view's dispatcher, so that the app's UI work and rendering never overlap.
    /// </summary>
    sealed class UiThreadCircuits(Microsoft.Maui.Dispatching.IDispatcher dispatcher) : IHubFilter
    {
        const BindingFlags Members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

        public ValueTask<object> InvokeMethodAsync(HubInvocationContext invocation, Func<HubInvocationContext, ValueTask<object>> next)
        {
            foreach (var circuit in invocation.Context.Items.Values.Where(v => v?.GetType().Name == "CircuitHandle"))
            {
                var host = circuit.GetType().GetProperty("CircuitHost", Members)!.GetValue(circuit);
                var renderer = host?.GetType().GetProperty("Renderer", Members)!.GetValue(host);
                var field = renderer?.GetType().GetField("<Dispatcher>k__BackingField", Members);
                if (field != null && field.GetValue(renderer) is not UiDispatcher)
                    field.SetValue(renderer, new UiDispatcher(dispatcher));
            }
            return next(invocation);
        }
    }

    /// <summary>The components' dispatcher: the app's UI thread.</summary>
    sealed class UiDispatcher(Microsoft.Maui.Dispatching.IDispatcher dispatcher) : Dispatcher
    {
        public override bool CheckAccess() => !dispatcher.IsDispatchRequired;

        public override Task InvokeAsync(Action workItem) => InvokeAsync(() =>
        {
            workItem();
            return true;
        });

        public override Task InvokeAsync(Func<Task> workItem) => InvokeAsync(async () =>
        {
            await workItem();
            return true;
        });

        public override Task<TResult> InvokeAsync<TResult>(Func<TResult> workItem) => InvokeAsync(() => Task.FromResult(workItem()));

        public override async Task<TResult> InvokeAsync<TResult>(Func<Task<TResult>> workItem) =>
            CheckAccess() ? await workItem() : await dispatcher.DispatchAsync(workItem);
    }

    /// <summary>The host page, with each root component rendered interactively where its selector points.</summary>
    internal sealed class HostDocument : ComponentBase
    {
        [Parameter] public string View { get; set; }
        [Inject] IWebHostEnvironment Environment { get; set; }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            var view = Find(View);
            var page = (view?.HostPage ?? "wwwroot/index.html").Replace('\\', '/');
            if (page.StartsWith("wwwroot/"))
                page = page["wwwroot/".Length..];
            using var reader = new StreamReader(Environment.WebRootFileProvider.GetFileInfo(page).CreateReadStream());
            var html = reader.ReadToEnd().Replace("_framework/blazor.webview.js", "_framework/blazor.web.js");
            var seq = 0;
            var rest = html;
            for (var i = 0; i < (view?.RootComponents.Count ?? 0); i++)
            {
                var id = view.RootComponents[i].Selector?.TrimStart('#');
                var open = Regex.Match(rest, $"<(\\w+)[^>]*\\bid=\"{Regex.Escape(id ?? "")}\"[^>]*>");
                if (!open.Success)
                    continue;
                var close = rest.IndexOf("</" + open.Groups[1].Value + ">", open.Index + open.Length, StringComparison.OrdinalIgnoreCase);
                builder.AddMarkupContent(seq++, rest[..(open.Index + open.Length)]);
                builder.OpenComponent<RootHost>(seq++);
                builder.AddComponentParameter(seq++, nameof(RootHost.View), View);
                builder.AddComponentParameter(seq++, nameof(RootHost.Index), i);
                builder.AddComponentRenderMode(new InteractiveServerRenderMode(prerender: false));
                builder.CloseComponent();
                rest = close < 0 ? string.Empty : rest[close..];
            }
            builder.AddMarkupContent(seq, rest);
        }
    }

    /// <summary>One root component of a view, with the parameters the view gives it.</summary>
    internal sealed class RootHost : ComponentBase
    {
        [Parameter] public string View { get; set; }
        [Parameter] public int Index { get; set; }

        protected override void OnInitialized()
        {
            if (Index == 0 && Find(View) is { } view)
                Opened?.Invoke(view);
        }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            var root = Find(View)?.RootComponents.ElementAtOrDefault(Index);
            if (root?.ComponentType == null)
                return;
            builder.OpenComponent<DynamicComponent>(0);
            builder.AddComponentParameter(1, nameof(DynamicComponent.Type), root.ComponentType);
            builder.AddComponentParameter(2, nameof(DynamicComponent.Parameters), root.Parameters);
            builder.CloseComponent();
        }
    }
}
