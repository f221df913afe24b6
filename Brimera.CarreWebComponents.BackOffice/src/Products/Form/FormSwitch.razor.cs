/*
 * Titled switch with an optional description, using the Value/ValueChanged pairing so that a
 * parent can bind it with @bind-Value; it has no logic here.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;

namespace Brimera.CarreWebComponents.BackOffice.Products.Form;

[Authorize]
public partial class FormSwitch : ComponentBase
{
    [Parameter, EditorRequired]
    public string Title { get; set; } = string.Empty;

    [Parameter]
    public string? Description { get; set; }

    [Parameter]
    public bool Value { get; set; }

    [Parameter]
    public EventCallback<bool> ValueChanged { get; set; }
}
