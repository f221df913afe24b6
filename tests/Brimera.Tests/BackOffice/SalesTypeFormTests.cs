/*
 * Renders the back office's SalesTypeForm with bUnit over a scope of the app's own services, so
 * the form's calls reach the server the fixture runs. Each test reloads the configuration, then
 * fetches a seeded sales type by its code and gives it to the form. The first test types a name
 * and reads it back from the server once Saved fires. The second puts text that is not a number
 * into the rate field and steps it up.
 */
using Brimera.CarreWebComponents.BackOffice.Administration.SalesTypes;
using Brimera.CarreWebComponents.BackOffice.Components;
using Brimera.Objects.Services.ApiServices;
using Brimera.Objects.Services.BusinessServices;
using Brimera.Tests.App.Jobs;
using Bunit;
using Microsoft.Extensions.DependencyInjection;
using MudBlazor.Services;
using Xunit;

namespace Brimera.Tests.BackOffice;

/// <summary>The sales types' page of the back office, over the app's services and the server they read.</summary>
[Collection(AppCollection.Name)]
public class SalesTypeFormTests(AppFixture app)
{
    [Fact]
    public async Task ANameTypedInTheFormIsKeptByTheServer()
    {
        // The establishment the till reads at its start, whose changes the back office marks.
        await app.Run(s => s.GetRequiredService<ConfigDataStore>().ReloadConfigObjectApiAsync()).WaitAsync(TimeSpan.FromSeconds(20));
        using var scope = app.Services.CreateScope();
        var salesTypes = scope.ServiceProvider.GetRequiredService<SalesTypeApiService>();
        // Single throws unless exactly one type has this code, and Data! assumes the call
        // succeeded.
        var kept = (await salesTypes.GetSalesTypesApiAsync().WaitAsync(TimeSpan.FromSeconds(20))).Data!.Single(type => type.Code == "DIR");
        await using var context = new BunitContext();
        // Loose mode answers unplanned JS calls with default values instead of failing the render.
        context.JSInterop.Mode = JSRuntimeMode.Loose;
        context.Services.AddMudServices();
        // Services the bUnit context lacks are taken from the app's scope.
        context.Services.AddFallbackServiceProvider(scope.ServiceProvider);

        // RunContinuationsAsynchronously keeps the test's continuation from running inline inside
        // the form's Saved callback.
        var saved = new TaskCompletionSource(TaskCreationOptions.RunContinuationsAsynchronously);

        var form = context.Render<SalesTypeForm>(parameters => parameters.Add(x => x.SalesType, kept).Add(x => x.Saved, () => saved.TrySetResult()));
        // The input appears only after the form has loaded, so the test waits for it for up to 20
        // s.
        form.WaitForAssertion(() => form.Find("input"), TimeSpan.FromSeconds(20));
        // A change event is enough to save. Saved then completes the source.
        form.Find("input").Change("DIRECT");

        await saved.Task.WaitAsync(TimeSpan.FromSeconds(20));
        // The name is read back from the server by id, not from the kept object the form edited.
        Assert.Equal("DIRECT", (await salesTypes.GetSalesTypeByIdApiAsync(kept.SalesTypeId)).Data?.Name);
    }

    [Fact]
    public async Task AServiceRateStepsUpAfterAWrongEntryAndShowsTheNewRate()
    {
        await app.Run(s => s.GetRequiredService<ConfigDataStore>().ReloadConfigObjectApiAsync()).WaitAsync(TimeSpan.FromSeconds(20));
        using var scope = app.Services.CreateScope();
        var salesTypes = scope.ServiceProvider.GetRequiredService<SalesTypeApiService>();
        var kept = (await salesTypes.GetSalesTypesApiAsync().WaitAsync(TimeSpan.FromSeconds(20))).Data!.Single(type => type.Code == "LIV");
        await using var context = new BunitContext();
        context.JSInterop.Mode = JSRuntimeMode.Loose;
        context.Services.AddMudServices();
        context.Services.AddFallbackServiceProvider(scope.ServiceProvider);

        var form = context.Render<SalesTypeForm>(parameters => parameters.Add(x => x.SalesType, kept));
        form.WaitForAssertion(() => form.FindComponent<BoNumericField<double>>(), TimeSpan.FromSeconds(20));
        var rate = form.FindComponent<BoNumericField<double>>();
        // Even though "abc" is not a number, the input still shows the raw text.
        await rate.Find("input").ChangeAsync(new() { Value = "abc" });
        Assert.Equal("abc", rate.Find("input").GetAttribute("value"));

        // Increment runs through InvokeAsync so it executes on the renderer's dispatcher.
        await rate.InvokeAsync(() => rate.Instance.Increment());

        // The step does show "1", so the wrong entry did not block stepping up.
        rate.WaitForAssertion(() => Assert.Equal("1", rate.Find("input").GetAttribute("value")), TimeSpan.FromSeconds(5));
    }
}
