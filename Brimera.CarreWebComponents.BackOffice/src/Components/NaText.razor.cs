/*
 * Shows Value as text, or a dimmed "N/A" placeholder when Value is null, empty or whitespace.
 */
using Brimera.ApplicationObjects;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace Brimera.CarreWebComponents.BackOffice.Components;

[Authorize]
public class NaText : ComponentBase
{
    [Parameter] public string? Value { get; set; }

    [Inject] private EstablishmentCurrency Currency { get; set; } = default!;

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        if (string.IsNullOrWhiteSpace(Value))
        {
            builder.AddMarkupContent(0, "<span class=\"mud-text-disabled\">N/A</span>");
            return;
        }
        // AddContent writes Value as encoded text, unlike the fixed placeholder markup above.
        builder.AddContent(1, Value);
    }
}
