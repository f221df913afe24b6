// Stand-in for the CommunityToolkit.Maui package, which no registry here serves: the app builder
// and service registrations the app calls. Holds only what the app calls.
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.DependencyInjection.Extensions;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Hosting;

namespace CommunityToolkit.Maui;

public static class AppBuilderExtensions
{
    /// <summary>Registers the toolkit's services (the popup service).</summary>
    public static MauiAppBuilder UseMauiCommunityToolkit(this MauiAppBuilder builder)
    {
        builder.Services.TryAddSingleton<IPopupService, PopupService>();
        return builder;
    }
}

public static class ServiceCollectionExtensions
{
    /// <summary>
    /// Registers the view and its view-model as transient services and the Shell route
    /// <paramref name="route"/>: navigating to it creates the view through the container, so the
    /// view gets its view-model.
    /// </summary>
    public static IServiceCollection AddTransientWithShellRoute<TView, TViewModel>(this IServiceCollection services, string route)
        where TView : NavigableElement
        where TViewModel : class
    {
        services.AddTransient<TView>();
        services.AddTransient<TViewModel>();
        Routing.RegisterRoute(route, new ServiceRouteFactory<TView>());
        return services;
    }

    private sealed class ServiceRouteFactory<TView> : RouteFactory where TView : NavigableElement
    {
        public override Element GetOrCreate() => GetOrCreate(null);

        /// <summary>Shell hands its own services; a shell with no handler of its own hands none, and the app's are taken.</summary>
        public override Element GetOrCreate(IServiceProvider services) =>
            (services ?? IPlatformApplication.Current?.Services
                ?? throw new InvalidOperationException($"The route to {typeof(TView).Name} needs the app's services."))
            .GetRequiredService<TView>();
    }
}
