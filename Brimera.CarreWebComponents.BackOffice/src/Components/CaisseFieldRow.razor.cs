/*
 * Lays out one labelled form row with two columns. The label column holds the upper-cased Label
 * and an optional help line, and the field column renders whatever ChildContent the caller
 * supplies.
 */
using Brimera.ApplicationObjects;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace Brimera.CarreWebComponents.BackOffice.Components;

[Authorize]
public class CaisseFieldRow : ComponentBase
{
    [Parameter, EditorRequired] public string Label { get; set; } = string.Empty;
    [Parameter] public string? Help { get; set; }
    [Parameter] public RenderFragment? ChildContent { get; set; }

    [Inject] private EstablishmentCurrency Currency { get; set; } = default!;

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "cfr");

        builder.OpenElement(3, "div");
        builder.AddAttribute(4, "class", "cfr-label");
        builder.OpenElement(6, "span");
        builder.AddAttribute(7, "class", "cfr-name");
        // ToUpper uses the current culture, so the displayed label can differ in letters, not just
        // case, from the Label passed in.
        builder.AddContent(9, Label.ToUpper());
        builder.CloseElement();
        // If Help is null, empty or whitespace, no help span is emitted and the label column holds
        // only the name.
        if (!string.IsNullOrWhiteSpace(Help))
        {
            builder.OpenElement(10, "span");
            builder.AddAttribute(11, "class", "cfr-help");
            builder.AddContent(13, Help);
            builder.CloseElement();
        }
        builder.CloseElement();

        builder.OpenElement(15, "div");
        builder.AddAttribute(16, "class", "cfr-field");
        builder.AddContent(18, ChildContent);
        builder.CloseElement();

        builder.CloseElement();
    }
}
