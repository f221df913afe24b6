// Stand-in for the Microsoft.AspNetCore.Components.WebView.Maui package, which no registry here
// serves: the registration that MauiProgram.CreateMauiApp calls.
using Microsoft.AspNetCore.Components.WebView.Maui;

namespace Microsoft.Extensions.DependencyInjection;

public static class BlazorWebViewServiceCollectionExtensions
{
    /// <summary>Adds the component web view services (those of the served Microsoft.AspNetCore.Components.WebView).</summary>
    public static IServiceCollection AddMauiBlazorWebView(this IServiceCollection services)
    {
        // The app's registrations are kept for the server that shows its views in a browser; those of the
        // web view itself (its navigation and script runtime) are the browser's there.
        var before = services.Count;
        services.AddBlazorWebView();
        BlazorWebViewServer.UseAppServices(services, services.Skip(before).ToList());
        return services;
    }
}
