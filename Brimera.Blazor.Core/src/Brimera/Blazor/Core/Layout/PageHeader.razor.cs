/*
 * Backs a page header component: it keeps an optional caption from a cascaded function only when
 * the caption is non-empty and differs from the title ignoring case, and renders the title word by
 * word, wrapping hyphenated words in a span with class "ph-w".
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using MudBlazor;

namespace Brimera.Blazor.Core.Layout
{
    public partial class PageHeader : ComponentBase
    {

        [Parameter, EditorRequired] public string Title { get; set; } = string.Empty;
        [Parameter] public RenderFragment? LeftSection { get; set; }
        [Parameter] public RenderFragment? RightSection { get; set; }

        [Parameter] public EventCallback OnTitleClick { get; set; }
        [Parameter] public RenderFragment? SubTitle { get; set; }

        [CascadingParameter(Name = "PageHeaderCaption")] public Func<string>? CaptionSource { get; set; }

        private string? _Caption;

        protected override void OnParametersSet()
        {
            // Re-invoked on every parameter set, so the caption follows the current cascaded
            // function; with no cascade it stays null.
            string? caption = CaptionSource?.Invoke();

            // For example, a caption of "orders" with Title "Orders" yields null.
            _Caption = caption is not null && caption.Length > 0 && !string.Equals(caption, Title, StringComparison.CurrentCultureIgnoreCase)
                       ? caption
                       : null;
        }

        [Parameter] public string? Background { get; set; }
        [Parameter] public string? Foreground { get; set; }

        private RenderFragment TitleWords => builder =>
        {
            var words = Title.Split(' ');
            for (int i = 0; i < words.Length; i++)
            {
                // For "Sign-in page", "Sign-in" goes in the span and "page" is plain text.
                if (words[i].Contains('-'))
                {
                    builder.OpenElement(0, "span");
                    builder.AddAttribute(1, "class", "ph-w");
                    builder.AddContent(2, words[i]);
                    builder.CloseElement();
                }
                else
                {
                    builder.AddContent(3, words[i]);
                }

                // Adds a space between words but not after the last, so runs of spaces survive as
                // empty words.
                if (i < words.Length - 1)
                {
                    builder.AddContent(4, " ");
                }
            }
        };
    }
}
