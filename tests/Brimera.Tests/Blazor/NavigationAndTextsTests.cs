/*
 * Checks back and up navigation in the orchestrator against the bUnit NavigationManager, and
 * checks the embedded shared texts. Each navigation test builds the service on the context's
 * manager and JS runtime, drives the manager directly, and reads its Uri or the recorded JS calls.
 */
using System.Globalization;
using Brimera.CarreWebComponents.Resources;
using Brimera.CarreWebComponents.Services;
using Bunit;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.DependencyInjection;
using Xunit;

namespace Brimera.Tests.Blazor;

public class NavigationAndTextsTests
{
    /// <summary>
    /// Returns the manager along with the service, so tests can navigate and read the resulting Uri
    /// through the same instance the service uses.
    /// </summary>
    static (NavigationOrchestratorService Service, NavigationManager Manager) Orchestrator(BunitContext context)
    {
        var manager = context.Services.GetRequiredService<NavigationManager>();
        return (new NavigationOrchestratorService(manager, context.JSInterop.JSRuntime), manager);
    }

    [Fact]
    public void BackIsOfferedOnceAPageWasLeft()
    {
        using var context = new BunitContext();
        var (service, manager) = Orchestrator(context);
        INavigationService navigation = service;
        // With no page left yet, back is not offered.
        Assert.False(navigation.CanGoBack);

        manager.NavigateTo("/products");
        manager.NavigateTo("/products?id=3");

        Assert.True(navigation.CanGoBack);
    }

    [Fact]
    public async Task UpGoesToTheParentPage()
    {
        using var context = new BunitContext();
        var (service, manager) = Orchestrator(context);
        manager.NavigateTo("/products/images");

        // The resolver maps the current path to its parent and returns null for any other path.
        await service.GoUpAsync(path => path == "/products/images" ? "/products" : null);

        Assert.Equal("/products", "/" + manager.ToBaseRelativePath(manager.Uri));
    }

    [Fact]
    public async Task BackFromTheEntryPointClosesTheHostWindow()
    {
        using var context = new BunitContext();
        // Loose mode lets the JS call run without a prepared result, which would otherwise fail
        // the test.
        context.JSInterop.Mode = JSRuntimeMode.Loose;
        var (service, manager) = Orchestrator(context);
        manager.NavigateTo("/settings");
        manager.NavigateTo("/settings/tpe");
        // The start URI is the current page, so back with the "close" behaviour calls into JS
        // instead of navigating.
        service.SetStartUri("/settings/tpe");
        service.BackBehavior = "close";

        await service.GoBackAsync();

        Assert.Contains(context.JSInterop.Invocations, call => call.Identifier == "eval");
        // The Uri is unchanged, which shows no navigation happened.
        Assert.EndsWith("/settings/tpe", manager.Uri);
    }

    [Fact]
    public void SharedTextsComeFromTheEmbeddedResources()
    {
        // The UI culture is saved here and restored in finally, so the language switches below do
        // not leak into other tests.
        var culture = CultureInfo.CurrentUICulture;
        try
        {
            var localizer = new EmbeddedJsonStringLocalizer<Shared>();

            CultureInfo.CurrentUICulture = new CultureInfo("fr-FR");
            Assert.Equal("Retour", localizer["Back"].Value);
            // A language without texts falls back to French.
            CultureInfo.CurrentUICulture = new CultureInfo("de-DE");
            Assert.Equal("Annuler", localizer["Cancel"].Value);
        }
        finally
        {
            CultureInfo.CurrentUICulture = culture;
        }
    }
}
