/*
 * Renders a text-entry dialog inside KioskDlgShell with an optional centred message, a four-line
 * outlined text field bound two-way to ViewModel.Value, and a footer holding Annuler and Valider
 * buttons. The component keeps no state of its own. Every action goes to the
 * EditorInputDialogModel given as ViewModel, and each render path reads that model, so it must be
 * set before the first render.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using MudBlazor;
using Brimera.CarreWebComponents.Models;

namespace Brimera.CarreWebComponents.KioskManager.Components.DialogConfig.CommonMud
{
    /// <summary>
    /// Dialog MudBlazor de saisie de texte multi-lignes, restylé pour le kiosque :
    /// header kiosque (kicker « Saisie texte »), champ multi-lignes, actions Annuler /
    /// Valider sur une grande ligne.
    /// </summary>
    public class MudEditorInputDialog : ComponentBase
    {
        /// <summary>
        /// SVG path markup passed as the text field's end adornment icon; in this dialog, clicking
        /// it calls ViewModel.PressReset.
        /// </summary>
        private const string BackspaceIcon = "<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M22 3H7c-.69 0-1.23.35-1.59.88L0 12l5.41 8.11c.36.53.9.89 1.59.89h15c1.1 0 2-.9 2-2V5c0-1.1-.9-2-2-2zm-3 12.59L17.59 17 14 13.41 10.41 17 9 15.59 12.59 12 9 8.41 10.41 7 14 10.59 17.59 7 19 8.41 15.41 12 19 15.59z\"/>";

        [Parameter]
        public EditorInputDialogModel ViewModel { get; set; }

        /// <summary>
        /// The shell receives two fragments, the body and the footer. Sequence numbers are fixed
        /// literals, rising through the body (6 to 21) and then the footer (22 to 39), so the
        /// renderer can match each call site between renders. They must never be computed at
        /// runtime.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<KioskDlgShell>(0);
            builder.AddComponentParameter(1, "Title", ViewModel.Title);
            builder.AddComponentParameter(2, "Kicker", "Saisie texte");
            builder.AddComponentParameter(3, "MaxWidth", "min(640px, 95vw)");
            // Closing the shell counts as cancelling and calls the same ViewModel.Cancel as the
            // Annuler button. Creating the callback with this as receiver makes the component
            // re-render once the handler has run.
            builder.AddComponentParameter(4, "OnClose", EventCallback.Factory.Create(this, ViewModel.Cancel));
            builder.AddAttribute(5, "ChildContent", (RenderFragment)RenderContent);
            builder.AddAttribute(22, "Footer", (RenderFragment)RenderFooter);
            builder.CloseComponent();
        }

        private void RenderContent(RenderTreeBuilder builder)
        {
            // A null or whitespace-only message is skipped, so no empty text block sits above the
            // field.
            if (!string.IsNullOrWhiteSpace(ViewModel.Message))
            {
                builder.OpenComponent<MudText>(6);
                builder.AddComponentParameter(7, "Typo", Typo.body2);
                builder.AddComponentParameter(8, "Align", Align.Center);
                builder.AddComponentParameter(9, "Color", Color.Secondary);
                builder.AddAttribute(10, "ChildContent", (RenderFragment)(b => b.AddContent(11, ViewModel.Message)));
                builder.CloseComponent();
            }

            builder.OpenComponent<MudTextField<string>>(12);
            builder.AddComponentParameter(13, "Variant", Variant.Outlined);
            builder.AddComponentParameter(14, "Lines", 4);
            // Immediate makes the field push each keystroke through ValueChanged instead of
            // waiting for blur, so ViewModel.Value is current when Valider is pressed.
            builder.AddComponentParameter(15, "Immediate", true);
            builder.AddComponentParameter(16, "Placeholder", "Saisissez votre texte…");
            builder.AddComponentParameter(17, "Adornment", Adornment.End);
            builder.AddComponentParameter(18, "AdornmentIcon", BackspaceIcon);
            builder.AddComponentParameter(19, "OnAdornmentClick", EventCallback.Factory.Create<MouseEventArgs>(this, ViewModel.PressReset));
            // Two-way binding written by hand: Value shows the model's text and ValueChanged
            // stores each edit back. The re-render that the callback triggers then feeds the
            // stored value in again.
            builder.AddComponentParameter(20, "Value", ViewModel.Value);
            builder.AddComponentParameter(21, "ValueChanged", EventCallback.Factory.Create<string>(this, value => ViewModel.Value = value));
            builder.CloseComponent();
        }

        private void RenderFooter(RenderTreeBuilder builder)
        {
            // Annuler and Valider are both full width and large, so they share the footer line as
            // two wide touch targets.
            builder.OpenComponent<MudButton>(23);
            builder.AddComponentParameter(24, "Variant", Variant.Outlined);
            builder.AddComponentParameter(25, "Color", Color.Default);
            builder.AddComponentParameter(26, "FullWidth", true);
            builder.AddComponentParameter(27, "Size", Size.Large);
            builder.AddComponentParameter(28, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, ViewModel.Cancel));
            builder.AddAttribute(29, "ChildContent", (RenderFragment)(b => b.AddContent(30, "Annuler")));
            builder.CloseComponent();
            // Literal whitespace kept between the two buttons.
            builder.AddMarkupContent(31, "\r\n        ");
            builder.OpenComponent<MudButton>(32);
            builder.AddComponentParameter(33, "Variant", Variant.Filled);
            builder.AddComponentParameter(34, "Color", Color.Primary);
            builder.AddComponentParameter(35, "FullWidth", true);
            builder.AddComponentParameter(36, "Size", Size.Large);
            builder.AddComponentParameter(37, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, ViewModel.Valid));
            builder.AddAttribute(38, "ChildContent", (RenderFragment)(b => b.AddContent(39, "Valider")));
            builder.CloseComponent();
        }
    }
}
