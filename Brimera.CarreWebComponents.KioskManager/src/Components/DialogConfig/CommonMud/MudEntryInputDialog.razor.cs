/*
 * Renders a short-entry dialog in KioskDlgShell: a text field, an on-screen keyboard of three
 * fixed rows of ten keys, and a bottom row with Espace, backspace and Clear. Letter keys and
 * Espace append to ViewModel.Value through AppendChar. Backspace, Clear, closing and Valider go to
 * the EntryInputDialogModel, which must be set before rendering. Each handler is bound with this
 * as receiver, so the component re-renders and the field shows the updated value after every
 * press.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using MudBlazor;
using Brimera.CarreWebComponents.Models;

namespace Brimera.CarreWebComponents.KioskManager.Components.DialogConfig.CommonMud
{
    /// <summary>
    /// Dialog MudBlazor de saisie rapide (login, numéro), avec un clavier virtuel AZERTY :
    /// imbrication <c>foreach</c> de trois rangées constantes.
    /// </summary>
    public class MudEntryInputDialog : ComponentBase
    {
        /// <summary>
        /// SVG path markup used both as the field's end adornment and as the icon of the keyboard's
        /// backspace key.
        /// </summary>
        private const string BackspaceIcon = "<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M22 3H7c-.69 0-1.23.35-1.59.88L0 12l5.41 8.11c.36.53.9.89 1.59.89h15c1.1 0 2-.9 2-2V5c0-1.1-.9-2-2-2zm-3 12.59L17.59 17 14 13.41 10.41 17 9 15.59 12.59 12 9 8.41 10.41 7 14 10.59 17.59 7 19 8.41 15.41 12 19 15.59z\"/>";

        /// <summary>
        /// Keyboard layout, rendered top to bottom and left to right. Each string is both the
        /// button label and the text that button appends. The loops read lengths from the arrays,
        /// so editing a row changes only the buttons drawn.
        /// </summary>
        private static readonly string[][] _rows = new string[][]
        {
            new string[] { "a", "z", "e", "r", "t", "y", "u", "i", "o", "p" },
            new string[] { "q", "s", "d", "f", "g", "h", "j", "k", "l", "m" },
            new string[] { "w", "x", "c", "v", "b", "n", ",", ".", "!", "?" }
        };

        [Parameter]
        public EntryInputDialogModel ViewModel { get; set; }

        /// <summary>
        /// String concatenation treats a null Value as empty: null + "a" gives "a", and "ab" + "c"
        /// gives "abc". The field picks up the new value on the re-render that follows the click
        /// handler.
        /// </summary>
        private void AppendChar(string c)
        {
            ViewModel.Value = ViewModel.Value + c;
        }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<KioskDlgShell>(0);
            builder.AddComponentParameter(1, "Title", ViewModel.Title);
            builder.AddComponentParameter(2, "Kicker", "Saisie");
            builder.AddComponentParameter(3, "MaxWidth", "min(680px, 95vw)");
            builder.AddComponentParameter(4, "OnClose", EventCallback.Factory.Create(this, ViewModel.Cancel));
            builder.AddAttribute(5, "ChildContent", (RenderFragment)RenderContent);
            // Footer uses 61, which keeps the body's sequence numbers (6 to 60) and the footer's
            // (62 to 69) distinct and rising.
            builder.AddAttribute(61, "Footer", (RenderFragment)RenderFooter);
            builder.CloseComponent();
        }

        private void RenderContent(RenderTreeBuilder builder)
        {
            if (!string.IsNullOrWhiteSpace(ViewModel.Message))
            {
                builder.OpenComponent<MudText>(6);
                builder.AddComponentParameter(7, "Typo", Typo.body2);
                builder.AddComponentParameter(8, "Align", Align.Center);
                builder.AddComponentParameter(9, "Color", Color.Secondary);
                builder.AddAttribute(10, "ChildContent", (RenderFragment)(b => b.AddContent(11, ViewModel.Message)));
                builder.CloseComponent();
            }

            // No Lines parameter is set here, unlike the multi-line editor dialog.
            builder.OpenComponent<MudTextField<string>>(12);
            builder.AddComponentParameter(13, "Variant", Variant.Outlined);
            builder.AddComponentParameter(14, "Immediate", true);
            // Password mode only masks what is shown; keyboard presses still append to the same
            // Value.
            builder.AddComponentParameter(15, "InputType", ViewModel.IsPassword ? InputType.Password : InputType.Text);
            builder.AddComponentParameter(16, "Adornment", Adornment.End);
            builder.AddComponentParameter(17, "AdornmentIcon", BackspaceIcon);
            // The adornment calls PressBackspace, the same handler as the backspace key on the
            // on-screen keyboard.
            builder.AddComponentParameter(18, "OnAdornmentClick", EventCallback.Factory.Create<MouseEventArgs>(this, ViewModel.PressBackspace));
            builder.AddComponentParameter(19, "Style", "font-size:22px;font-weight:600;");
            builder.AddComponentParameter(20, "Value", ViewModel.Value);
            // Typing on a physical keyboard goes through this callback, and on-screen keys go
            // through AppendChar. Both write ViewModel.Value, so the two input paths stay in step.
            builder.AddComponentParameter(21, "ValueChanged", EventCallback.Factory.Create<string>(this, value => ViewModel.Value = value));
            builder.CloseComponent();
            builder.AddMarkupContent(22, "\r\n\r\n        ");
            builder.OpenComponent<MudPaper>(23);
            builder.AddComponentParameter(24, "Outlined", true);
            builder.AddComponentParameter(25, "Class", "pa-3");
            builder.AddComponentParameter(26, "Style", "border-radius:14px;");
            builder.AddAttribute(27, "ChildContent", (RenderFragment)RenderKeyboard);
            builder.CloseComponent();
        }

        private void RenderKeyboard(RenderTreeBuilder builder)
        {
            builder.OpenElement(28, "div");
            builder.AddAttribute(29, "class", "kdlg-kbd");
            // Sequence numbers 30 to 37 repeat for every row and key, and the renderer matches
            // them by position. That matching holds because _rows never changes order or length
            // between renders.
            foreach (string[] row in _rows)
            {
                builder.OpenElement(30, "div");
                builder.AddAttribute(31, "class", "kdlg-kbd-row");
                foreach (string key in row)
                {
                    // Each lambda captures this local, so the button labelled "q" appends "q" and
                    // not whatever key the loop last reached.
                    string c = key;
                    builder.OpenComponent<MudButton>(32);
                    builder.AddComponentParameter(33, "Variant", Variant.Outlined);
                    builder.AddComponentParameter(34, "Color", Color.Default);
                    builder.AddComponentParameter(35, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, () => AppendChar(c)));
                    builder.AddAttribute(36, "ChildContent", (RenderFragment)(b => b.AddContent(37, c)));
                    builder.CloseComponent();
                }
                builder.CloseElement();
            }

            // Bottom row: Espace appends one space through AppendChar, while backspace and Clear
            // go to ViewModel.PressBackspace and ViewModel.PressReset.
            builder.OpenElement(38, "div");
            builder.AddAttribute(39, "class", "kdlg-kbd-row");
            builder.OpenComponent<MudButton>(40);
            builder.AddComponentParameter(41, "Variant", Variant.Outlined);
            builder.AddComponentParameter(42, "Color", Color.Default);
            builder.AddComponentParameter(43, "Class", "kdlg-kbd-wide");
            builder.AddComponentParameter(44, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, () => AppendChar(" ")));
            builder.AddAttribute(45, "ChildContent", (RenderFragment)(b => b.AddContent(46, "Espace")));
            builder.CloseComponent();
            builder.AddMarkupContent(47, "\r\n                    ");
            builder.OpenComponent<MudButton>(48);
            builder.AddComponentParameter(49, "Variant", Variant.Filled);
            builder.AddComponentParameter(50, "Color", Color.Default);
            // The backspace key shows only this icon and has no text content.
            builder.AddComponentParameter(51, "StartIcon", BackspaceIcon);
            builder.AddComponentParameter(52, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, ViewModel.PressBackspace));
            builder.CloseComponent();
            builder.AddMarkupContent(53, "\r\n                    ");
            builder.OpenComponent<MudButton>(54);
            builder.AddComponentParameter(55, "Variant", Variant.Filled);
            builder.AddComponentParameter(56, "Color", Color.Default);
            builder.AddComponentParameter(57, "Class", "kdlg-kbd-wide");
            builder.AddComponentParameter(58, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, ViewModel.PressReset));
            builder.AddAttribute(59, "ChildContent", (RenderFragment)(b => b.AddContent(60, "Clear")));
            builder.CloseComponent();
            builder.CloseElement();
            // Closes the outer kdlg-kbd container opened before the rows; the line before it
            // closes the bottom row.
            builder.CloseElement();
        }

        private void RenderFooter(RenderTreeBuilder builder)
        {
            builder.OpenComponent<MudButton>(62);
            builder.AddComponentParameter(63, "Variant", Variant.Filled);
            builder.AddComponentParameter(64, "Color", Color.Primary);
            builder.AddComponentParameter(65, "FullWidth", true);
            builder.AddComponentParameter(66, "Size", Size.Large);
            // Valider is the only footer button. Cancelling goes through the shell's close, which
            // is wired to ViewModel.Cancel.
            builder.AddComponentParameter(67, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, ViewModel.Valid));
            builder.AddAttribute(68, "ChildContent", (RenderFragment)(b => b.AddContent(69, "Valider")));
            builder.CloseComponent();
        }
    }
}
