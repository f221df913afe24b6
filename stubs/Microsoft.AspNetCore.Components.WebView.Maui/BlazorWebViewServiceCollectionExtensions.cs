// Stand-in for the Microsoft.AspNetCore.Components.WebView.Maui package, which no registry here
// serves: the registration that MauiProgram.CreateMauiApp calls.
namespace Microsoft.Extensions.DependencyInjection;

public static class BlazorWebViewServiceCollectionExtensions
{
    /// <summary>Adds the component web view services (those of the served Microsoft.AspNetCore.Components.WebView).</summary>
    public static IServiceCollection AddMauiBlazorWebView(this IServiceCollection services) => services.AddBlazorWebView();
}
