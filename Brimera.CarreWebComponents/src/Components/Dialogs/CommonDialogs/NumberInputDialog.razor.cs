/*
 * Draws a full-screen numeric keypad dialog in C# instead of markup. It is built as a MudBlazor
 * overlay that holds a card with a header, an optional message, a text field, an optional sign
 * button, a keypad grid and a confirm button. Every input goes to the bound ViewModel: each key,
 * the sign toggle, confirm and cancel call one of its methods, and typed text is written straight
 * into ViewModel.Value. Each nesting level is a method passed as a RenderFragment ChildContent, so
 * it draws inside its parent component. Apart from the ViewModel parameter, which must be set
 * before the first render, the component keeps no state of its own.
 */
using Brimera.CarreWebComponents.Models;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using MudBlazor;
 
namespace Brimera.CarreWebComponents.Components.Dialogs.CommonDialogs;
 

public class NumberInputDialog : ComponentBase
{
    /// <summary>
    /// Shared by the digit keys, the zero key and the decimal key. The reset and backspace keys
    /// pass their own style strings.
    /// </summary>
    private const string KeyStyle = "height: 56px; font-size: 20px; font-weight: 600; border-radius: 12px;";

    /// <summary>
    /// The null! initializer gives no real default. Every render path dereferences it, so the
    /// parent must always supply it.
    /// </summary>
    [Parameter] public NumberInputDialogModel ViewModel { get; set; } = null!;

    /// <summary>
    /// Enter and NumpadEnter both confirm, and Escape cancels. Any other key is left to the text
    /// field's normal typing.
    /// </summary>
    private void HandleKeyDown(KeyboardEventArgs e)
    {
        if (e.Key == "Enter" || e.Key == "NumpadEnter")
            ViewModel.Valid();
        else if (e.Key == "Escape")
            ViewModel.Cancel();
    }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<MudOverlay>(0);
        builder.AddComponentParameter(1, "Visible", true);
        builder.AddComponentParameter(2, "DarkBackground", true);
        // The dialog is always visible, and a click on the backdrop does not dismiss it. Closing
        // is left to whatever Cancel or Valid do on the view model.
        builder.AddComponentParameter(3, "AutoClose", false);
        builder.AddComponentParameter(4, "ZIndex", 9999);
        builder.AddComponentParameter(5, "Class", "d-flex align-center justify-center pa-4");
        builder.AddComponentParameter(6, "Style", "backdrop-filter: blur(4px);");
        // Passing the method group as a RenderFragment defers drawing the card until the overlay
        // renders its child content.
        builder.AddComponentParameter(7, "ChildContent", (RenderFragment)RenderCard);
        builder.CloseComponent();
    }

    private void RenderCard(RenderTreeBuilder builder)
    {
        builder.OpenComponent<MudPaper>(8);
        builder.AddComponentParameter(9, "Class", "pa-5 d-flex flex-column gap-4");
        builder.AddComponentParameter(10, "Width", "380px");
        builder.AddComponentParameter(11, "MaxWidth", "95vw");
        builder.AddComponentParameter(12, "Style", "border-radius: 16px;");
        builder.AddComponentParameter(13, "ChildContent", (RenderFragment)RenderCardContent);
        builder.CloseComponent();
    }

    private void RenderCardContent(RenderTreeBuilder builder)
    {
        RenderHeader(builder);

        // A null, empty or whitespace-only message leaves out the whole text block, not just its
        // content.
        if (!string.IsNullOrWhiteSpace(ViewModel.Message))
        {
            builder.OpenComponent<MudText>(28);
            builder.AddComponentParameter(29, "Typo", Typo.body2);
            builder.AddComponentParameter(30, "Color", Color.Secondary);
            builder.AddComponentParameter(31, "Align", Align.Center);
            builder.AddComponentParameter(32, "Class", "px-2");
            builder.AddComponentParameter(33, "ChildContent", (RenderFragment)(b => b.AddContent(34, ViewModel.Message)));
            builder.CloseComponent();
        }

        builder.OpenComponent<MudTextField<string>>(35);
        builder.AddComponentParameter(36, "Variant", Variant.Outlined);
        builder.AddComponentParameter(37, "Value", ViewModel.Value);
        // This pairs with Value above as a hand-written two-way binding: each change the field
        // reports is stored on the view model.
        builder.AddComponentParameter(38, "ValueChanged", EventCallback.Factory.Create<string>(this, (string val) => ViewModel.Value = val));
        builder.AddComponentParameter(39, "Class", "w-100");
        builder.AddComponentParameter(40, "Style", "font-family: monospace; font-size: 32px; font-weight: 700; text-align: center; letter-spacing: 2px;");
        builder.AddComponentParameter(41, "Placeholder", "0");
        builder.AddComponentParameter(42, "OnKeyDown", EventCallback.Factory.Create<KeyboardEventArgs>(this, HandleKeyDown));
        // With Immediate set, ViewModel.Value follows every keystroke instead of waiting for the
        // field to lose focus.
        builder.AddComponentParameter(88, "Immediate", true);
        builder.CloseComponent();

        // The sign button appears only when WithMinusChar is set, and it sits above the keypad
        // grid.
        if (ViewModel.WithMinusChar)
        {
            builder.OpenComponent<MudButton>(43);
            builder.AddComponentParameter(44, "Variant", Variant.Outlined);
            builder.AddComponentParameter(45, "Color", Color.Default);
            builder.AddComponentParameter(46, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, () => ViewModel.PressToggleSign()));
            builder.AddComponentParameter(47, "Class", "w-100 py-2");
            builder.AddComponentParameter(48, "Style", "font-size: 16px; font-weight: 600; border-radius: 10px; border: 1px solid var(--mud-palette-divider);");
            builder.AddComponentParameter(49, "ChildContent", (RenderFragment)(b => b.AddContent(50, "+/−")));
            builder.CloseComponent();
        }

        RenderKeypad(builder);

        builder.OpenComponent<MudButton>(92);
        builder.AddComponentParameter(93, "Variant", Variant.Filled);
        builder.AddComponentParameter(94, "Color", Color.Primary);
        // Confirms through the same Valid call as the Enter key.
        builder.AddComponentParameter(95, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, () => ViewModel.Valid()));
        builder.AddComponentParameter(96, "FullWidth", true);
        builder.AddComponentParameter(97, "Class", "py-3 mt-1");
        builder.AddComponentParameter(98, "Style", "width: 100%; border-radius: 10px; font-weight: 600;");
        builder.AddComponentParameter(99, "ChildContent", (RenderFragment)(b => b.AddContent(100, "Valider")));
        builder.CloseComponent();
    }

    private void RenderHeader(RenderTreeBuilder builder)
    {
        builder.OpenElement(14, "div");
        builder.AddAttribute(15, "class", "d-flex align-center justify-space-between w-100");
        builder.AddAttribute(16, "style", "width: 100%;");

        builder.OpenComponent<MudIconButton>(17);
        builder.AddComponentParameter(18, "Icon", Icons.Material.Filled.Close);
        builder.AddComponentParameter(19, "Size", Size.Medium);
        // Cancels through the same Cancel call as the Escape key.
        builder.AddComponentParameter(20, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, () => ViewModel.Cancel()));
        builder.AddComponentParameter(21, "title", "Fermer");
        builder.CloseComponent();

        builder.OpenComponent<MudText>(23);
        builder.AddComponentParameter(24, "Typo", Typo.h6);
        builder.AddComponentParameter(25, "Class", "font-weight-bold flex-grow-1 text-center mr-8");
        builder.AddComponentParameter(26, "ChildContent", (RenderFragment)(b => b.AddContent(27, ViewModel.Title)));
        builder.CloseComponent();

        builder.CloseElement();
    }

    private void RenderKeypad(RenderTreeBuilder builder)
    {
        builder.OpenElement(51, "div");
        builder.AddAttribute(52, "style", "display: grid; grid-template-columns: repeat(3, 1fr); gap: 8px; width: 100%;");

        // The digits 1 to 9 fill three rows of the three-column grid. The bottom row is then C, 0,
        // and either the decimal separator or backspace, so the grid always holds twelve keys.
        foreach (string n in new[] { "1", "2", "3", "4", "5", "6", "7", "8", "9" })
        {
            string d = n;
            // All nine digit keys reuse sequence 53. That is allowed for output produced in a
            // loop, since a sequence number marks a code position, not an instance. d[0] sends the
            // digit as a single char.
            RenderKey(builder, 53, Color.Surface, KeyStyle, () => ViewModel.PressChar(d[0]), b => b.AddContent(0, d));
        }

        RenderKey(builder, 60, Color.Default, "height: 56px; font-size: 18px; font-weight: 600; border-radius: 12px;",
            () => ViewModel.PressReset(), b => b.AddContent(0, "C"));

        RenderKey(builder, 68, Color.Surface, KeyStyle, () => ViewModel.PressChar('0'), b => b.AddContent(0, "0"));

        // The third key of the bottom row is chosen here: when decimals are allowed, the backspace
        // key is not offered.
        if (ViewModel.WithDecimalChar)
        {
            RenderKey(builder, 75, Color.Surface, KeyStyle,
                () => ViewModel.PressChar(ViewModel.DecimalSeparator[0]), b => b.AddContent(0, ViewModel.DecimalSeparator));
        }
        else
        {
            // The content fragment starts its own sequence numbers at 0 because it builds a
            // separate child frame inside the button.
            RenderKey(builder, 82, Color.Default, "height: 56px; border-radius: 12px;", () => ViewModel.PressBackspace(), b =>
            {
                b.OpenComponent<MudIcon>(0);
                b.AddComponentParameter(1, "Icon", Icons.Material.Filled.Backspace);
                b.AddComponentParameter(2, "Size", Size.Medium);
                b.CloseComponent();
            });
        }

        builder.CloseElement();
    }

    /// <summary>
    /// A key uses sequence numbers from sequence to sequence+5, so its callers space their start
    /// values at least six apart (53, 60, 68, 75, 82). Wrapping onClick with this as the receiver
    /// makes the component re-render after each click.
    /// </summary>
    private void RenderKey(RenderTreeBuilder builder, int sequence, Color color, string style, Action onClick, RenderFragment content)
    {
        builder.OpenComponent<MudButton>(sequence);
        builder.AddComponentParameter(sequence + 1, "Variant", Variant.Filled);
        builder.AddComponentParameter(sequence + 2, "Color", color);
        builder.AddComponentParameter(sequence + 3, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, onClick));
        builder.AddComponentParameter(sequence + 4, "Style", style);
        builder.AddComponentParameter(sequence + 5, "ChildContent", content);
        builder.CloseComponent();
    }
}
