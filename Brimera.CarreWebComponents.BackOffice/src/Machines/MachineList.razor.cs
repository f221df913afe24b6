using Brimera.Objects;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace Brimera.CarreWebComponents.BackOffice.Machines;

[Authorize]
[Route("/settings/machines")]
public class MachineList : ComponentBase
{
    /// <summary>
    /// This page only hosts the shared device manager, restricted to the tills' device type (the one the till gives
    /// a till it creates).
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<DeviceManager>(0);
        builder.AddComponentParameter(1, "DeviceTypeCode", DeviceType.PC_1024_768.Code);
        builder.CloseComponent();
    }
}
