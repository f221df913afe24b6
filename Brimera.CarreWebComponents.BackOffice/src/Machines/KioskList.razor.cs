/*
 * Serves the authorized /settings/kiosks page by rendering a DeviceManager restricted to the kiosk
 * device type, so the actual listing comes from that component.
 */
using Brimera.ApplicationObjects;
using Brimera.CarreWebComponents.BackOffice.Machines.Resources;
using Brimera.Objects;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.Extensions.Localization;

namespace Brimera.CarreWebComponents.BackOffice.Machines;

[Authorize]
[Route("/settings/kiosks")]
public class KioskList:ComponentBase
{
    [Inject]
    private IStringLocalizer<MachinesText> L { get; set; }=default!;

    [Inject]
    private EstablishmentCurrency Currency { get; set; } = default!;

    protected override void BuildRenderTree(RenderTreeBuilder __builder)
    {
        __builder.OpenComponent<DeviceManager>(0);
        // The name is matched by string against DeviceManager's parameter, so renaming it there
        // breaks this page only at runtime.
        __builder.AddComponentParameter(1, "DeviceTypeCode", DeviceType.Kiosk.Code);
        __builder.CloseComponent();
    }
}
