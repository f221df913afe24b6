/*
 * Renders a confirmation dialog inside KioskDlgShell: a check-circle avatar, an optional message
 * and detail, and Cancel/Confirm buttons. All text and actions come from ViewModel. Closing the
 * shell and pressing the outlined button both call ViewModel.Cancel, so dismissing counts as
 * cancelling. Only the filled button calls ViewModel.Valid. Each handler uses this component as
 * receiver, so it re-renders after the handler runs.
 */
using Brimera.CarreWebComponents.Models;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using MudBlazor;

namespace Brimera.CarreWebComponents.KioskManager.Components.DialogConfig.CommonMud
{
    public class MudConfirmInputDialog : ComponentBase 
    {
        /// <summary>
        /// Raw SVG path markup for MudIcon's Icon parameter, which MudBlazor draws inside its own
        /// svg element.
        /// </summary>
        private const string CheckCircleIcon = "<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M12 2C6.48 2 2 6.48 2 12s4.48 10 10 10 10-4.48 10-10S17.52 2 12 2zm-2 15-5-5 1.41-1.41L10 14.17l7.59-7.59L19 8l-9 9z\"/>";

        [Parameter]
        public MessageDialogModel ViewModel { get; set; }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<KioskDlgShell>(0);
            builder.AddComponentParameter(1, "Title", ViewModel.Title);
            builder.AddComponentParameter(2, "MaxWidth", "min(400px, 95vw)");
            builder.AddComponentParameter(3, "OnClose", EventCallback.Factory.Create(this, ViewModel.Cancel));
            builder.AddAttribute(4, "ChildContent", new RenderFragment(BuildMessageContent));
            // Footer sequence numbers continue after the body's 5–26, so every code location keeps
            // a distinct number.
            builder.AddAttribute(27, "Footer", new RenderFragment(BuildFooterButtons));
            builder.CloseComponent();
        }

        private void BuildMessageContent(RenderTreeBuilder builder)
        {
            builder.OpenElement(5, "div");
            builder.AddAttribute(6, "class", "d-flex flex-column align-center gap-3");

            builder.OpenComponent<MudAvatar>(7);
            builder.AddComponentParameter(8, "Color", Color.Primary);
            builder.AddComponentParameter(9, "Variant", Variant.Filled);
            builder.AddComponentParameter(10, "Style", "width:64px;height:64px;");
            // The icon is nested as the avatar's child content so it sits centred in the 64px
            // filled circle.
            builder.AddAttribute(11, "ChildContent", (RenderFragment)(inner =>
            {
                inner.OpenComponent<MudIcon>(12);
                inner.AddComponentParameter(13, "Icon", CheckCircleIcon);
                inner.AddComponentParameter(14, "Size", Size.Large);
                inner.CloseComponent();
            }));
            builder.CloseComponent();

            // Null, empty and whitespace-only messages are skipped entirely, so no blank line is
            // left under the icon.
            if (!string.IsNullOrWhiteSpace(ViewModel.Message))
            {
                builder.OpenComponent<MudText>(15);
                builder.AddComponentParameter(16, "Align", Align.Center);
                builder.AddComponentParameter(17, "Typo", Typo.subtitle1);
                builder.AddComponentParameter(18, "Style", "font-weight:600;line-height:1.5;");
                // AddContent HTML-encodes Message, so markup in it shows as text.
                builder.AddAttribute(19, "ChildContent", (RenderFragment)(inner => inner.AddContent(20, ViewModel.Message)));
                builder.CloseComponent();
            }

            // Detail follows the same skip rule as Message. With both missing, only the icon
            // shows.
            if (!string.IsNullOrWhiteSpace(ViewModel.Detail))
            {
                builder.OpenComponent<MudText>(21);
                builder.AddComponentParameter(22, "Typo", Typo.body2);
                builder.AddComponentParameter(23, "Align", Align.Center);
                builder.AddComponentParameter(24, "Color", Color.Secondary);
                builder.AddAttribute(25, "ChildContent", (RenderFragment)(inner => inner.AddContent(26, ViewModel.Detail)));
                builder.CloseComponent();
            }

            builder.CloseElement();
        }

        private void BuildFooterButtons(RenderTreeBuilder builder)
        {
            builder.OpenComponent<MudButton>(28);
            builder.AddComponentParameter(29, "Variant", Variant.Outlined);
            builder.AddComponentParameter(30, "Color", Color.Default);
            builder.AddComponentParameter(31, "FullWidth", true);
            builder.AddComponentParameter(32, "Size", Size.Large);
            builder.AddComponentParameter(33, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, ViewModel.Cancel));
            // ?? falls back only on null. An empty TextCancel gives an unlabelled button rather
            // than "Annuler".
            builder.AddAttribute(34, "ChildContent", (RenderFragment)(inner => inner.AddContent(35, ViewModel.TextCancel ?? "Annuler")));
            builder.CloseComponent();
            builder.AddMarkupContent(36, "\r\n        ");
            builder.OpenComponent<MudButton>(37);
            builder.AddComponentParameter(38, "Variant", Variant.Filled);
            builder.AddComponentParameter(39, "Color", Color.Primary);
            builder.AddComponentParameter(40, "FullWidth", true);
            builder.AddComponentParameter(41, "Size", Size.Large);
            // The confirm button is the only path to ViewModel.Valid.
            builder.AddComponentParameter(42, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, ViewModel.Valid));
            // Same null-only fallback as the cancel label, here to "Confirmer".
            builder.AddAttribute(43, "ChildContent", (RenderFragment)(inner => inner.AddContent(44, ViewModel.TextValid ?? "Confirmer")));
            builder.CloseComponent();
        }
    }
}
