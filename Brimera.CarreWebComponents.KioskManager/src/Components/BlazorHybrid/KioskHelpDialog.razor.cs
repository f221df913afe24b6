/*
 * Code-behind for a Blazor help dialog, exposing a close callback to its parent component.
 */
using Brimera.CarreWebComponents.KioskManager.Components.DialogConfig.CommonMud;
using Microsoft.AspNetCore.Components;

namespace Brimera.CarreWebComponents.KioskManager.Components.BlazorHybrid;

public partial class KioskHelpDialog : ComponentBase
{
    /// <summary>
    /// If the parent assigns nothing, invoking this default EventCallback does nothing.
    /// </summary>
    [Parameter] public EventCallback OnClose { get; set; }
}
