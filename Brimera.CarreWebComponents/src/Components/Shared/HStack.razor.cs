/*
 * Lays out its child content in a horizontal row by wrapping MudStack with Row fixed to true. By
 * default it uses spacing 3, items centred on the cross axis and packing from the start. Class and
 * Style are forwarded unchanged, so the empty defaults pass empty strings through.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using MudBlazor;

namespace Brimera.CarreWebComponents.Components.Shared
{
    public class HStack : ComponentBase
    {
        [Parameter] public RenderFragment? ChildContent { get; set; }
        [Parameter] public int Spacing { get; set; } = 3;
        [Parameter] public AlignItems AlignItems { get; set; } = AlignItems.Center;
        [Parameter] public Justify Justify { get; set; } = Justify.FlexStart;
        [Parameter] public string Class { get; set; } = string.Empty;
        [Parameter] public string Style { get; set; } = string.Empty;

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<MudStack>(0);
            builder.AddComponentParameter(1, "Row", true);
            builder.AddComponentParameter(2, "Spacing", Spacing);
            builder.AddComponentParameter(3, "AlignItems", (AlignItems?)AlignItems);
            builder.AddComponentParameter(4, "Justify", (Justify?)Justify);
            builder.AddComponentParameter(5, "Class", Class);
            builder.AddComponentParameter(6, "Style", Style);
            // ChildContent is nested inside a new fragment. When ChildContent is null, AddContent
            // adds no frames, so the stack renders empty.
            builder.AddAttribute(7, "ChildContent", (RenderFragment)(content =>
            {
                content.AddContent(8, ChildContent);
            }));
            builder.CloseComponent();
        }
    }
}
