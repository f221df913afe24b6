/*
 * Renders the payment-terminal settings page with bUnit for a view-model the app fixture resolves
 * while paired to a brand-new machine id. It switches the page on and expects a connection type to
 * be listed, then restores the fixture's original pairing afterwards.
 */
using Brimera.Tests.App.Jobs;
using Brimera.TechnicalServices;
using Bunit;
using Microsoft.Extensions.DependencyInjection;
using SelvoLio.ViewModels;
using SelvoLio.Views.PosHost;
using Xunit;

namespace Brimera.Tests.App.Views;

/// <summary>The payment terminal's settings page (launcher → Settings → "Tpe bancaire") on a machine that kept no terminal options.</summary>
[Collection(AppCollection.Name)]
public class PadTpeSettingsTests(AppFixture app)
{
    [Fact]
    public async Task OpensOnAMachineWithNoTerminalOptionsKept_AndShowsItsConnectionTypesOnceSwitchedOn()
    {
        var paired = app.Services.GetRequiredService<IPosMachineContext>();
        (string id, string name) = (paired.PosMachineId, paired.PosMachineName);
        var vm = app.Run(s =>
        {
            // A fresh Guid has no stored terminal options, and it is set before the view-model is
            // resolved so the view-model sees that machine.
            paired.SetPosMachineId(Guid.NewGuid().ToString(), "CAISSE9");
            return s.GetRequiredService<TpeTechAdminViewModel>();
        });
        try
        {
            await using var context = new BunitContext();
            var page = context.Render<PadTpeSettings>(parameters => parameters.Add(it => it.Vm, vm));

            page.Find("input.ps-switch").Change(true);

            Assert.Contains("NEPTING - TPE", page.Markup);
        }
        finally
        {
            app.Run(_ => { paired.SetPosMachineId(id, name); return 0; });
        }
    }
}
