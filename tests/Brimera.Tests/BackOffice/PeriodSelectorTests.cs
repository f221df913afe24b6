/*
 * Renders the period selector under bUnit with MudBlazor services, starting on May 2023 with the
 * mode toggle and year mode allowed. It then clicks the button that carries the Year mode's label
 * and checks the range the component reports through its period-changed callback.
 */
using Brimera.Blazor.Core.Period;
using Bunit;
using Microsoft.AspNetCore.Components;
using MudBlazor.Services;
using Xunit;

namespace Brimera.Tests.BackOffice;

public class PeriodSelectorTests
{
    [Fact]
    public void SwitchingToTheYearReportsTheWholeYear()
    {
        using var context = new BunitContext();
        // Loose mode makes JavaScript interop calls from MudBlazor components return default
        // values instead of failing for lack of a setup.
        context.JSInterop.Mode = JSRuntimeMode.Loose;
        context.Services.AddMudServices();
        (DateTime, DateTime)? chosen = null;

        var selector = context.Render<PeriodSelector>(parameters => parameters
            .Add(p => p.Year, 2023)
            .Add(p => p.Month, 5)
            .Add(p => p.ShowModeToggle, true)
            .Add(p => p.AllowYear, true)
            .Add(p => p.OnPeriodChanged, EventCallback.Factory.Create<(DateTime, DateTime)>(this, range => chosen = range)));
        // The button is found by the label PeriodModeMenuItems gives the Year mode, so the click
        // follows that label rather than a fixed text.
        selector.FindAll(".period-selector button").First(button => button.TextContent.Contains(PeriodModeMenuItems.Label(PeriodSelector.PeriodMode.Year))).Click();

        Assert.Equal((new DateTime(2023, 1, 1), new DateTime(2023, 12, 31)), chosen);
    }
}
