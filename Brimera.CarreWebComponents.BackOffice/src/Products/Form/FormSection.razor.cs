/*
 * Labelled form section that takes a required Title and optional ChildContent, and has no logic of
 * its own.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;

namespace Brimera.CarreWebComponents.BackOffice.Products.Form;

[Authorize]
public partial class FormSection : ComponentBase
{
    [Parameter, EditorRequired]
    public string Title { get; set; } = string.Empty;

    [Parameter]
    public RenderFragment? ChildContent { get; set; }
}
