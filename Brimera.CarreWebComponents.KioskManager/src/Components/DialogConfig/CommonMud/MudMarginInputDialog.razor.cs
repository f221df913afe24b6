/*
 * Renders a margin-entry dialog: four fields arranged as a cross, with a link toggle in the
 * middle, a digit keypad below them and a footer holding "Tout à 0" and "Valider". The component
 * keeps no state of its own. Field values, the active field index and the link flag are all read
 * from ViewModel on every render, and every click is forwarded to a ViewModel method. Fields are
 * addressed by index (0 Gauche, 1 Haut, 2 Droite, 3 Bas), and the keypad handlers act on whichever
 * field ViewModel reports as active.
 */
namespace Brimera.CarreWebComponents.KioskManager.Components.DialogConfig.CommonMud
{
    public class MudMarginInputDialog : Microsoft.AspNetCore.Components.ComponentBase
    {
        /// <summary>
        /// Must be assigned before the first render, because the render code reads it with no null
        /// check. Its Values must also hold at least four entries, since the cross reads indices 0
        /// to 3.
        /// </summary>
        [Microsoft.AspNetCore.Components.Parameter]
        public Brimera.CarreWebComponents.Models.MarginInputDialogModel ViewModel { get; set; }

        protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
        {
            __builder.OpenComponent<global::Brimera.CarreWebComponents.KioskManager.Components.DialogConfig.CommonMud.KioskDlgShell>(0);
            __builder.AddComponentParameter(1, "Title", value: ViewModel.Title);
            // CSS min() picks the smaller of the two widths. On a 360px-wide screen, 95vw is
            // 342px, so the dialog is 342px wide; on a desktop it caps at 400px.
            __builder.AddComponentParameter(2, "MaxWidth", value: "min(400px, 95vw)");
            // Closing through the shell goes to ViewModel.Cancel, so dismissing the dialog and
            // cancelling share one path.
            __builder.AddComponentParameter(3, "OnClose", value: Microsoft.AspNetCore.Components.EventCallback.Factory.Create(this, ViewModel.Cancel));
            __builder.AddAttribute(4, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)(__builder2 => { __builder2.OpenComponent<global::MudBlazor.MudPaper>(5); __builder2.AddComponentParameter(6, "Outlined", value: true); __builder2.AddComponentParameter(7, "Class", value: "pa-3"); __builder2.AddComponentParameter(8, "Style", value: "border-radius:14px;");
                __builder2.AddAttribute(9, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)(__builder3 =>
                {
                    __builder3.OpenElement(10, "div");
                    __builder3.AddAttribute(11, "class", "kdlg-cross");
                    __builder3.OpenElement(12, "div");
                    __builder3.AddAttribute(13, "class", "kdlg-cross-row");
                    // The field indices do not follow screen order. Haut is index 1 and sits above
                    // Gauche (0), the link button and Droite (2), which share the middle row; Bas
                    // (3) is below.
                    __builder3.AddContent(14, MarginField(1, "Haut"));
                    __builder3.CloseElement();
                    __builder3.AddMarkupContent(15, "\r\n                ");
                    __builder3.OpenElement(16, "div");
                    __builder3.AddAttribute(17, "class", "kdlg-cross-row");
                    __builder3.AddContent(18, MarginField(0, "Gauche"));
                    __builder3.AddMarkupContent(19, "\r\n                    ");
                    __builder3.OpenElement(20, "div");
                    __builder3.AddAttribute(21, "class", "kdlg-cross-box");
                    __builder3.OpenComponent<global::MudBlazor.MudIconButton>(22);
                    // IsLinked picks the icon and colour together: Link in Primary when linked,
                    // LinkOff in Default otherwise. The button reflects the flag only after a
                    // re-render.
                    __builder3.AddComponentParameter(23, "Icon", ViewModel.IsLinked ? global::MudBlazor.Icons.Material.Filled.Link : global::MudBlazor.Icons.Material.Filled.LinkOff);
                    __builder3.AddComponentParameter(24, "Color", ViewModel.IsLinked ? global::MudBlazor.Color.Primary : global::MudBlazor.Color.Default);
                    __builder3.AddComponentParameter(25, "Size", global::MudBlazor.Size.Medium);
                    __builder3.AddComponentParameter(26, "title", "Lier les 4 côtés");
                    // Passing this as the receiver makes the component re-render after ToggleLink
                    // runs. Without it, the icon and fields would not pick up the new ViewModel
                    // state, because no parameter changes.
                    __builder3.AddComponentParameter(27, "OnClick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, ViewModel.ToggleLink));
                    __builder3.CloseComponent();
                    __builder3.CloseElement();
                    __builder3.AddMarkupContent(28, "\r\n                    ");
                    __builder3.AddContent(29, MarginField(2, "Droite"));
                    __builder3.CloseElement();
                    __builder3.AddMarkupContent(30, "\r\n                ");
                    __builder3.OpenElement(31, "div");
                    __builder3.AddAttribute(32, "class", "kdlg-cross-row");
                    __builder3.AddContent(33, MarginField(3, "Bas"));
                    __builder3.CloseElement();
                    __builder3.CloseElement();
                } ));
                __builder2.CloseComponent(); __builder2.AddMarkupContent(34, "\r\n\r\n        ");
                __builder2.OpenElement(35, "div");
                __builder2.AddAttribute(36, "class", "kdlg-pad");
                // The loop emits nine buttons that reuse sequence numbers 37 to 43. Blazor diffs
                // on source position, so repeated numbers inside a loop are expected. Each
                // iteration of foreach gets its own digit variable, so every lambda keeps its own
                // key.
                foreach (var digit in new[] { "1", "2", "3", "4", "5", "6", "7", "8", "9" })
                {
                    __builder2.OpenComponent<global::MudBlazor.MudButton>(37);
                    __builder2.AddComponentParameter(38, "Variant", global::MudBlazor.Variant.Outlined);
                    __builder2.AddComponentParameter(39, "Color", global::MudBlazor.Color.Default);
                    __builder2.AddComponentParameter(40, "Class", "kdlg-key");
                    // digit[0] turns the one-character string into the char PressChar expects; for
                    // example, "7" sends '7'.
                    __builder2.AddComponentParameter(41, "OnClick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, () => ViewModel.PressChar(digit[0])));
                    __builder2.AddAttribute(42, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)(__builder3 => {
                        __builder3.AddContent(43, digit);
                    }));
                    __builder2.CloseComponent();
                }
                __builder2.OpenComponent<global::MudBlazor.MudButton>(44);
                __builder2.AddComponentParameter(45, "Variant", global::MudBlazor.Variant.Filled);
                __builder2.AddComponentParameter(46, "Color", global::MudBlazor.Color.Default);
                __builder2.AddComponentParameter(47, "Class", "kdlg-key-fn");
                __builder2.AddComponentParameter(48, "title", "Remettre le champ à 0");
                // By its tooltip, this button resets only the active field to 0, unlike ResetAll
                // in the footer, which targets every field.
                __builder2.AddComponentParameter(49, "OnClick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, ViewModel.PressClear));
                __builder2.AddAttribute(50, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)(__builder3 => {
                    __builder3.AddContent(51, "C");
                }));
                __builder2.CloseComponent();
                __builder2.AddMarkupContent(52, "\r\n            ");
                __builder2.OpenComponent<global::MudBlazor.MudButton>(53);
                __builder2.AddComponentParameter(54, "Variant", global::MudBlazor.Variant.Outlined);
                __builder2.AddComponentParameter(55, "Color", global::MudBlazor.Color.Default);
                __builder2.AddComponentParameter(56, "Class", "kdlg-key");
                // The zero key comes after the nine digits and C, and before backspace, so the
                // last three keys are C, 0 and backspace in that order.
                __builder2.AddComponentParameter(57, "OnClick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, () => ViewModel.PressChar('0')));
                __builder2.AddAttribute(58, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)(__builder3 => {
                    __builder3.AddContent(59, "0");
                }));
                __builder2.CloseComponent();
                __builder2.AddMarkupContent(60, "\r\n            ");
                __builder2.OpenComponent<global::MudBlazor.MudButton>(61);
                __builder2.AddComponentParameter(62, "Variant", global::MudBlazor.Variant.Filled);
                __builder2.AddComponentParameter(63, "Color", global::MudBlazor.Color.Default);
                __builder2.AddComponentParameter(64, "Class", "kdlg-key-fn");
                // The backspace key shows only an icon and no text, unlike the other keys.
                __builder2.AddComponentParameter(65, "StartIcon", global::MudBlazor.Icons.Material.Filled.Backspace);
                __builder2.AddComponentParameter(66, "OnClick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, ViewModel.PressBackspace));
                __builder2.CloseComponent();
                __builder2.CloseElement(); }));
            __builder.AddAttribute(67, "Footer", (Microsoft.AspNetCore.Components.RenderFragment)(__builder2 => {
                __builder2.OpenElement(68, "div");
                __builder2.AddAttribute(69, "class", "d-flex gap-2");
                __builder2.AddAttribute(70, "style", "width:100%;");
                __builder2.OpenComponent<global::MudBlazor.MudButton>(71);
                __builder2.AddComponentParameter(72, "Variant", global::MudBlazor.Variant.Outlined);
                __builder2.AddComponentParameter(73, "Color", global::MudBlazor.Color.Default);
                __builder2.AddComponentParameter(74, "Size", global::MudBlazor.Size.Large);
                // flex-shrink:0 with nowrap keeps "Tout à 0" on one line at its natural width. The
                // Valider button's flex:1 then takes all the remaining footer width.
                __builder2.AddComponentParameter(75, "Style", "flex-shrink:0;white-space:nowrap;");
                __builder2.AddComponentParameter(76, "OnClick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, ViewModel.ResetAll));
                __builder2.AddAttribute(77, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)(__builder3 => {
                    __builder3.AddMarkupContent(78, "Tout à 0");
                }));
                __builder2.CloseComponent();
                __builder2.AddMarkupContent(79, "\r\n            ");
                __builder2.OpenComponent<global::MudBlazor.MudButton>(80);
                __builder2.AddComponentParameter(81, "Variant", global::MudBlazor.Variant.Filled);
                __builder2.AddComponentParameter(82, "Color", global::MudBlazor.Color.Primary);
                __builder2.AddComponentParameter(83, "Size", global::MudBlazor.Size.Large);
                __builder2.AddComponentParameter(84, "Style", "flex:1;");
                // Validation is left entirely to ViewModel.Valid; the component closes nothing and
                // checks no value itself.
                __builder2.AddComponentParameter(85, "OnClick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, ViewModel.Valid));
                __builder2.AddAttribute(86, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)(__builder3 => {
                    __builder3.AddContent(87, "Valider");
                }));
                __builder2.CloseComponent();
                __builder2.CloseElement(); }));
            __builder.CloseComponent();
        }

        /// <summary>Champ d'entrée compact libellé au-dessus.</summary>
        private Microsoft.AspNetCore.Components.RenderFragment MarginField(int index, string label) => __builder =>
        {
            // Computed once per render, and it drives both the label colour and the field's
            // highlight class. Only the field whose index equals ActiveIndex is highlighted.
            var active = ViewModel.ActiveIndex == index;
            __builder.OpenElement(88, "div");
            __builder.AddAttribute(89, "style", "display:flex;flex-direction:column;align-items:center;gap:3px;cursor:pointer;");
            // Clicking anywhere in the wrapper, label or input, calls Select with this field's
            // index. That makes it the target for keypad presses.
            __builder.AddAttribute(90, "onclick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, () => ViewModel.Select(index)));
            __builder.OpenComponent<global::MudBlazor.MudText>(91);
            __builder.AddComponentParameter(92, "Typo", global::MudBlazor.Typo.button);
            // The active label uses the --kiosk-accent CSS variable, and the others use a fixed
            // grey.
            __builder.AddComponentParameter(93, "Style", $"font-weight:600;color:{(active ? "var(--kiosk-accent)" : "#6B7280")};");
            __builder.AddAttribute(94, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)(__builder2 => {
                __builder2.AddContent(95, label);
            }));
            __builder.CloseComponent();
            __builder.AddMarkupContent(96, "\r\n            ");
            __builder.OpenComponent<global::MudBlazor.MudTextField<string>>(97);
            // The value is bound one way from ViewModel.Values. What the field shows changes only
            // when ViewModel updates that entry and the component re-renders.
            __builder.AddComponentParameter(98, "Value", ViewModel.Values[index]);
            // Typed input goes through SetValue with the captured index rather than writing Values
            // directly. Any parsing or linking of sides stays in ViewModel.
            __builder.AddComponentParameter(99, "ValueChanged", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<string>(this, (string v) => ViewModel.SetValue(index, v)));
            __builder.AddComponentParameter(100, "Variant", global::MudBlazor.Variant.Outlined);
            __builder.AddComponentParameter(101, "Margin", global::MudBlazor.Margin.Dense);
            __builder.AddComponentParameter(102, "Style", "width:84px;");
            // An empty class string leaves inactive fields without the kdlg-mgn-active highlight.
            __builder.AddComponentParameter(103, "Class", active ? "kdlg-mgn-active" : "");
            // The numeric input mode asks touch devices to show a number keyboard. It restricts
            // nothing, so any text can still reach SetValue.
            __builder.AddComponentParameter(104, "InputMode", global::MudBlazor.InputMode.numeric);
            __builder.CloseComponent();
            __builder.CloseElement();
        };
    }
}
