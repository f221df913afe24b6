/*
 * Renders a header-bar button as a text-style MudButton whose content is a vertical column with
 * the icon above an uppercase label. The render tree is built by hand, so the parameters are read
 * on each render and passed straight through to MudBlazor. The style strings use CSS clamp() so
 * that sizes scale with the viewport width between fixed bounds.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using MudBlazor;

namespace Brimera.Blazor.Core.Controls
{
    public class HeaderButton : ComponentBase
    {
        [Parameter] [EditorRequired] public string Icon { get; set; } = string.Empty;
        [Parameter] [EditorRequired] public string Label { get; set; } = string.Empty;
        [Parameter] public EventCallback OnClick { get; set; }
        [Parameter] public bool Disabled { get; set; }

        /// <summary>
        /// clamp(min, preferred, max) bounds a viewport-relative size; for example, on an
        /// 800px-wide viewport 1.5vw is 12px, which lies inside 8–16px, so the horizontal padding
        /// is 12px.
        /// </summary>
        private string ButtonStyle => "color: inherit; min-width: 0; padding: 0 clamp(8px, 1.5vw, 16px); height: 100%; border-radius: clamp(6px, 1.2vw, 12px); text-transform: none;";

        private string ContentWrapperStyle => "display: flex; flex-direction: column; align-items: center; justify-content: center; gap: clamp(2px, 0.5vw, 4px); height: 100%; width: 100%;";

        private string IconStyle => "font-size: clamp(22px, 4.5vw, 34px); margin: 0;";

        private string TextStyle => "font-size: clamp(9px, 1.3vw, 11px); font-weight: bold; letter-spacing: 0.5px; text-transform: uppercase; line-height: 1.1; margin: 0;";

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // Sequence numbers are fixed literals for each call site so the renderer's diff can
            // match frames across renders; they must not be computed or reordered at runtime.
            builder.OpenComponent<MudButton>(0);
            // Wraps the parameterless OnClick in the EventCallback<MouseEventArgs> form that is
            // passed to MudButton's OnClick, with this component as the receiver.
            builder.AddComponentParameter(1, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, OnClick));
            builder.AddComponentParameter(2, "Variant", Variant.Text);
            builder.AddComponentParameter(3, "Disabled", Disabled);
            builder.AddComponentParameter(4, "Style", ButtonStyle);
            // The child content is a lambda rather than prebuilt markup, so Icon and Label are
            // read when MudButton renders its content.
            builder.AddAttribute(5, "ChildContent", (RenderFragment)(content =>
            {
                content.OpenElement(6, "div");
                content.AddAttribute(7, "style", ContentWrapperStyle);

                content.OpenComponent<MudIcon>(8);
                content.AddComponentParameter(9, "Icon", Icon);
                content.AddComponentParameter(10, "Style", IconStyle);
                content.CloseComponent();

                // Adds only a whitespace text node between the icon and the label span inside the
                // flex column.
                content.AddMarkupContent(11, "\r\n        ");

                content.OpenElement(12, "span");
                content.AddAttribute(13, "style", TextStyle);
                content.AddContent(14, Label);
                content.CloseElement();

                content.CloseElement();
            }));
            builder.CloseComponent();
        }
    }
}
