/*
 * Renders one clickable property row for the kiosk dialogs: a button showing a leading color dot
 * or icon, a title, the current value and a trailing chevron, with an optional reset button placed
 * beside it. Clicks on the card and on the reset button go to two separate callbacks, OnClick and
 * OnReset, and the parent decides what each one does. The component keeps no state and only shows
 * Title and Value as they are passed in.
 */
namespace Brimera.CarreWebComponents.KioskManager.Components.DialogConfig.CommonMud
{
    public class KioskPropCard : Microsoft.AspNetCore.Components.ComponentBase
    {
        [Microsoft.AspNetCore.Components.Parameter] public string Title { get; set; }
        /// <summary>
        /// Shown as text after the title; a null Value renders an empty span.
        /// </summary>
        [Microsoft.AspNetCore.Components.Parameter] public string Value { get; set; }

        /// <summary>Icône MudBlazor (SVG path). Utilisée si ColorDot est vide.</summary>
        [Microsoft.AspNetCore.Components.Parameter] public string? Icon { get; set; }

        /// <summary>Couleur du point indicateur. Prioritaire sur Icon.</summary>
        [Microsoft.AspNetCore.Components.Parameter] public string? ColorDot { get; set; }

        /// <summary>Titre accessible du bouton reset (défaut : "Réinitialiser").</summary>
        [Microsoft.AspNetCore.Components.Parameter] public string? ResetTitle { get; set; }
        /// <summary>
        /// Raised when the card button is clicked; the reset button is a sibling rather than a
        /// child, so its clicks never reach this callback.
        /// </summary>
        [Microsoft.AspNetCore.Components.Parameter] public Microsoft.AspNetCore.Components.EventCallback OnClick { get; set; }

        /// <summary>Si défini : affiche le bouton de réinitialisation.</summary>
        [Microsoft.AspNetCore.Components.Parameter] public Microsoft.AspNetCore.Components.EventCallback OnReset { get; set; }

        protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
        {
            // The kpc-wrap div holds the card button and the reset button side by side. The reset
            // button stays outside the button element because HTML does not allow interactive
            // content nested inside a button.
            __builder.OpenElement(0, "div");
            __builder.AddAttribute(1, "class", "kpc-wrap");
            __builder.OpenElement(2, "button");
            // type="button" keeps the card from submitting a form if it is placed inside one.
            __builder.AddAttribute(3, "type", "button");
            __builder.AddAttribute(4, "class", "kpc-card");
            __builder.AddAttribute(5, "onclick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, OnClick));
            // ColorDot is checked first, and with IsNullOrEmpty, so a whitespace-only value still
            // takes priority over Icon; when both are empty, the row starts directly with the
            // title.
            if (!string.IsNullOrEmpty(ColorDot))
            {
                __builder.OpenElement(6, "span");
                __builder.AddAttribute(7, "class", "kpc-dot");
                // The color goes straight into a CSS background declaration, so any CSS color
                // works: "#ff9800" gives "background:#ff9800;".
                __builder.AddAttribute(8, "style", "background:" + ColorDot + ";");
                __builder.CloseElement();
            }
            else if (!string.IsNullOrEmpty(Icon))
            {
                __builder.OpenComponent<MudBlazor.MudIcon>(9);
                __builder.AddComponentParameter(10, "Icon", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<string>(Icon));
                __builder.AddComponentParameter(11, "Size", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<MudBlazor.Size>(MudBlazor.Size.Small));
                __builder.AddComponentParameter(12, "Class", "kpc-icon");
                __builder.CloseComponent();
            }
            __builder.OpenElement(13, "span");
            __builder.AddAttribute(14, "class", "kpc-title");
            __builder.AddContent(15, Title);
            __builder.CloseElement();
            __builder.AddMarkupContent(16, "\r\n        ");
            __builder.OpenElement(17, "span");
            __builder.AddAttribute(18, "class", "kpc-value");
            __builder.AddContent(19, Value);
            __builder.CloseElement();
            __builder.AddMarkupContent(20, "\r\n        ");
            __builder.OpenComponent<MudBlazor.MudIcon>(21);
            // The trailing chevron is always drawn, whether or not OnClick has a handler.
            __builder.AddComponentParameter(22, "Icon", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<string>("<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M10 6L8.59 7.41 13.17 12l-4.58 4.59L10 18l6-6z\"/>"));
            __builder.AddComponentParameter(23, "Size", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<MudBlazor.Size>(MudBlazor.Size.Small));
            __builder.AddComponentParameter(24, "Class", "kpc-chevron");
            __builder.CloseComponent();
            __builder.CloseElement();
            if (OnReset.HasDelegate)
            {
                __builder.OpenComponent<MudBlazor.MudIconButton>(25);
                __builder.AddComponentParameter(26, "Icon", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<string>("<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M19 6.41L17.59 5 12 10.59 6.41 5 5 6.41 10.59 12 5 17.59 6.41 19 12 13.41 17.59 19 19 17.59 13.41 12z\"/>"));
                __builder.AddComponentParameter(27, "Size", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<MudBlazor.Size>(MudBlazor.Size.Small));
                __builder.AddComponentParameter(28, "Color", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<MudBlazor.Color>(MudBlazor.Color.Default));
                __builder.AddComponentParameter(29, "Class", "kpc-reset");
                // The ?? operator only replaces null, so an empty ResetTitle produces an empty
                // title attribute rather than the default text.
                __builder.AddComponentParameter(30, "title", ResetTitle ?? "Réinitialiser");
                __builder.AddComponentParameter(31, "OnClick", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<Microsoft.AspNetCore.Components.EventCallback<Microsoft.AspNetCore.Components.Web.MouseEventArgs>>(Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, OnReset)));
                __builder.CloseComponent();
            }
            __builder.CloseElement();
        }
    }
}
