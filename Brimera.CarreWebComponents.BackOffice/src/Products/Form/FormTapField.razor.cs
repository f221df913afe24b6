/*
 * Parameters for a labelled tap field: a required Label, an optional Value and Description, and an
 * OnClick callback that the parent supplies; it has no logic here.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;

namespace Brimera.CarreWebComponents.BackOffice.Products.Form;

[Authorize]
public partial class FormTapField : ComponentBase
{
    [Parameter, EditorRequired]
    public string Label { get; set; } = string.Empty;

    [Parameter]
    public string? Value { get; set; }

    [Parameter]
    public string? Description { get; set; }

    [Parameter]
    public EventCallback OnClick { get; set; }
}
