/*
 * Renders a centered column with role status: the Icon through MudIcon, the Text in body2
 * typography, then any ChildContent, separated by whitespace text nodes.
 */
using Brimera.ApplicationObjects;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using MudBlazor;

namespace Brimera.CarreWebComponents.BackOffice.Components;

// Empty state of a list: material illustration plus sentence, a centered little column.
[Authorize]
public class ListEmpty : ComponentBase
{
    /// <summary>
    /// The default is the same string as CallState.EmptyIcon, so the look matches whether the icon
    /// comes from CallState or from this default. Any value is handed unchanged to MudIcon.
    /// </summary>
    [Parameter] public string Icon { get; set; } = "<path d=\"M0 0h24v24H0V0z\" fill=\"none\"/><path d=\"M19 3H5c-1.1 0-2 .9-2 2v14c0 1.1.89 2 2 2h14c1.1 0 2-.9 2-2V5c0-1.1-.9-2-2-2zm0 16H5v-3h3.56c.69 1.19 1.97 2 3.45 2s2.75-.81 3.45-2H19v3zm0-5h-4.99c0 1.1-.9 2-2 2s-2-.9-2-2H5V5h14v9z\"/>";
    [Parameter, EditorRequired] public string Text { get; set; } = string.Empty;
    [Parameter] public RenderFragment? ChildContent { get; set; }

    [Inject] private EstablishmentCurrency Currency { get; set; } = default!;

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "bo-empty");
        builder.AddAttribute(2, "role", "status");
        builder.OpenComponent<MudIcon>(3);
        builder.AddComponentParameter(4, "Icon", Icon);
        builder.CloseComponent();
        builder.AddMarkupContent(5, "\r\n    ");
        builder.OpenComponent<MudText>(6);
        builder.AddComponentParameter(7, "Typo", Typo.body2);
        builder.AddAttribute(8, "ChildContent", (RenderFragment)(content => content.AddContent(9, Text)));
        builder.CloseComponent();
        builder.AddMarkupContent(10, "\r\n    ");
        // Null ChildContent adds nothing, which leaves just the icon and the text.
        builder.AddContent(11, ChildContent);
        builder.CloseElement();
    }
}
