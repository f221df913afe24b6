/*
 * Renders a modal number picker built directly with a render tree rather than markup. It shows a
 * dimmed, blurred overlay holding a card with a title, an optional message, minus and plus buttons
 * around the current value and its optional unit, the allowed range, and cancel and confirm
 * buttons. All state and behaviour come from the ViewModel parameter. The component only reads its
 * display properties and wires its Cancel, Decrement, Increment and Valid methods to clicks. Each
 * helper writes into the child fragment of the component its caller opened.
 */
using Brimera.CarreWebComponents.Models;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using MudBlazor;

namespace Brimera.CarreWebComponents.Components.Dialogs.CommonDialogs;

public class NumberStepperDialog : ComponentBase
{
    /// <summary>
    /// Shared by both round stepper buttons, so they always match in size and shape.
    /// </summary>
    private const string RoundButtonStyle = "width: 56px; height: 56px; border-radius: 50%; border-width: 2px;";
    /// <summary>
    /// Shared by both bottom action buttons.
    /// </summary>
    private const string ActionButtonStyle = "border-radius: 10px; font-weight: 600;";

    /// <summary>
    /// Must be set by the parent: every render dereferences it, so a null value throws
    /// NullReferenceException on the first render.
    /// </summary>
    [Parameter] public NumberStepperDialogModel ViewModel { get; set; } = default!;

    /// <summary>
    /// The overlay is always visible, so the dialog shows for as long as this component is
    /// rendered; all inner content is delegated to RenderPaper.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<MudOverlay>(0);
        builder.AddComponentParameter(1, "Visible", true);
        builder.AddComponentParameter(2, "DarkBackground", true);
        // With AutoClose off, clicking the dimmed background does nothing; the dialog closes only
        // through the close icon or the cancel button, which both call Cancel.
        builder.AddComponentParameter(3, "AutoClose", false);
        builder.AddComponentParameter(4, "ZIndex", 9999);
        builder.AddComponentParameter(5, "Class", "d-flex align-center justify-center pa-4");
        builder.AddComponentParameter(6, "Style", "backdrop-filter: blur(4px);");
        // A child fragment gets its own builder pass, so sequence numbers inside RenderPaper start
        // again at 0 without clashing with these.
        builder.AddAttribute(7, "ChildContent", (RenderFragment)RenderPaper);
        builder.CloseComponent();
    }

    private void RenderPaper(RenderTreeBuilder builder)
    {
        builder.OpenComponent<MudPaper>(0);
        builder.AddComponentParameter(1, "Class", "pa-5 d-flex flex-column align-center gap-4");
        builder.AddComponentParameter(2, "Width", "380px");
        builder.AddComponentParameter(3, "MaxWidth", "95vw");
        builder.AddComponentParameter(4, "Style", "border-radius: 16px;");
        // The call order here is the on-screen order from top to bottom: header, stepper card,
        // then action buttons.
        builder.AddAttribute(5, "ChildContent", (RenderFragment)(content =>
        {
            RenderHeader(content);
            RenderStepperCard(content);
            RenderActions(content);
        }));
        builder.CloseComponent();
    }

    private void RenderHeader(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "d-flex align-center justify-space-between w-100");
        builder.AddAttribute(2, "style", "width: 100%;");

        builder.OpenComponent<MudIconButton>(3);
        builder.AddComponentParameter(4, "Icon", Icons.Material.Filled.Close);
        builder.AddComponentParameter(5, "Size", Size.Medium);
        // The close icon calls the same Cancel method as the cancel button, so both dismiss the
        // dialog the same way.
        builder.AddComponentParameter(6, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, ViewModel.Cancel));
        builder.AddAttribute(7, "title", "Fermer");
        builder.CloseComponent();

        builder.AddMarkupContent(8, "\r\n            ");

        builder.OpenElement(9, "div");
        builder.AddAttribute(10, "class", "flex-grow-1 text-center mr-8");

        builder.OpenComponent<MudText>(11);
        builder.AddComponentParameter(12, "Typo", Typo.h6);
        builder.AddComponentParameter(13, "Class", "font-weight-bold");
        builder.AddAttribute(14, "ChildContent", (RenderFragment)(title => title.AddContent(0, ViewModel.Title)));
        builder.CloseComponent();

        // The message caption is added only when Message is non-empty. Its fixed sequence numbers
        // 15–19 keep the frames that follow matched across renders, whether or not it appears.
        if (!string.IsNullOrEmpty(ViewModel.Message))
        {
            builder.OpenComponent<MudText>(15);
            builder.AddComponentParameter(16, "Typo", Typo.caption);
            builder.AddComponentParameter(17, "Color", Color.Secondary);
            builder.AddComponentParameter(18, "Class", "d-block");
            builder.AddAttribute(19, "ChildContent", (RenderFragment)(message => message.AddContent(0, ViewModel.Message)));
            builder.CloseComponent();
        }

        builder.CloseElement();
        builder.CloseElement();
    }

    private void RenderStepperCard(RenderTreeBuilder builder)
    {
        builder.OpenComponent<MudCard>(0);
        builder.AddComponentParameter(1, "Outlined", true);
        builder.AddComponentParameter(2, "Class", "pa-4 w-100 d-flex flex-column align-center gap-3");
        builder.AddComponentParameter(3, "Style", "border-radius: 12px; background-color: var(--mud-palette-background-gray); border: 1px solid var(--mud-palette-divider);");
        builder.AddAttribute(4, "ChildContent", (RenderFragment)RenderStepper);
        builder.CloseComponent();
    }

    private void RenderStepper(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "d-flex align-center justify-center gap-6");
        builder.AddAttribute(2, "style", "width: 100%;");

        // Disabled states are recomputed from Value on every render. For example, with Min 0, Max
        // 10 and Value 0, minus is disabled and plus is enabled. At Value 10 the reverse holds.
        RenderRoundButton(builder, 3, Icons.Material.Filled.Remove, ViewModel.Decrement, ViewModel.Value <= ViewModel.Min);

        builder.OpenElement(4, "div");
        builder.AddAttribute(5, "class", "d-flex align-baseline gap-1 justify-center");
        // The minimum width and the tabular-nums font setting below keep the buttons from shifting
        // as the number of digits changes.
        builder.AddAttribute(6, "style", "min-width: 100px;");

        builder.OpenComponent<MudText>(7);
        builder.AddComponentParameter(8, "Typo", Typo.h3);
        builder.AddComponentParameter(9, "Class", "font-weight-bold");
        builder.AddComponentParameter(10, "Style", "font-variant-numeric: tabular-nums;");
        // Shows DisplayValue as text, while the button limits compare the raw Value against Min
        // and Max.
        builder.AddAttribute(11, "ChildContent", (RenderFragment)(value => value.AddContent(0, ViewModel.DisplayValue)));
        builder.CloseComponent();

        if (!string.IsNullOrEmpty(ViewModel.Unit))
        {
            builder.OpenComponent<MudText>(12);
            builder.AddComponentParameter(13, "Typo", Typo.body1);
            builder.AddComponentParameter(14, "Color", Color.Secondary);
            builder.AddAttribute(15, "ChildContent", (RenderFragment)(unit => unit.AddContent(0, ViewModel.Unit)));
            builder.CloseComponent();
        }

        builder.CloseElement();

        RenderRoundButton(builder, 16, Icons.Material.Filled.Add, ViewModel.Increment, ViewModel.Value >= ViewModel.Max);

        builder.CloseElement();

        builder.OpenComponent<MudText>(17);
        builder.AddComponentParameter(18, "Typo", Typo.caption);
        builder.AddComponentParameter(19, "Color", Color.Secondary);
        builder.AddComponentParameter(20, "Align", Align.Center);
        builder.AddComponentParameter(21, "Style", "display: block; margin-top: 4px;");
        // The range line is three content frames: Min, a literal dash, then Max. For example, Min
        // 1 and Max 20 render as "1 — 20".
        builder.AddAttribute(22, "ChildContent", (RenderFragment)(range =>
        {
            range.AddContent(0, ViewModel.Min);
            range.AddMarkupContent(1, " — ");
            range.AddContent(2, ViewModel.Max);
        }));
        builder.CloseComponent();
    }

    /// <summary>
    /// Wrapping the frames in a region gives this helper its own sequence numbering from 0. That
    /// lets RenderStepper call it twice, at 3 and 16, without the two buttons' frames colliding
    /// during diffing.
    /// </summary>
    private void RenderRoundButton(RenderTreeBuilder builder, int sequence, string icon, Action onClick, bool disabled)
    {
        builder.OpenRegion(sequence);
        builder.OpenComponent<MudIconButton>(0);
        builder.AddComponentParameter(1, "Icon", icon);
        builder.AddComponentParameter(2, "Size", Size.Medium);
        builder.AddComponentParameter(3, "Variant", Variant.Outlined);
        // Passing this component as the callback receiver makes it re-render after onClick runs,
        // so the new value and disabled states appear after each step.
        builder.AddComponentParameter(4, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, onClick));
        builder.AddComponentParameter(5, "Disabled", disabled);
        builder.AddComponentParameter(6, "Style", RoundButtonStyle);
        builder.AddComponentParameter(7, "Color", Color.Primary);
        builder.CloseComponent();
        builder.CloseRegion();
    }

    private void RenderActions(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "d-flex gap-3 w-100");
        builder.AddAttribute(2, "style", "width: 100%;");

        // Both buttons stretch equally across the row through the flex-1 class set in
        // RenderActionButton; the left one cancels and the right one confirms.
        RenderActionButton(builder, 3, Variant.Outlined, Color.Default, ViewModel.Cancel, "Annuler");
        builder.AddMarkupContent(4, "\r\n            ");
        RenderActionButton(builder, 5, Variant.Filled, Color.Primary, ViewModel.Valid, "Valider");

        builder.CloseElement();
    }

    /// <summary>
    /// Uses the same region pattern as RenderRoundButton, so the two calls at sequences 3 and 5
    /// each number their frames from 0; the label text is captured by the child fragment.
    /// </summary>
    private void RenderActionButton(RenderTreeBuilder builder, int sequence, Variant variant, Color color, Action onClick, string text)
    {
        builder.OpenRegion(sequence);
        builder.OpenComponent<MudButton>(0);
        builder.AddComponentParameter(1, "Variant", variant);
        builder.AddComponentParameter(2, "Color", color);
        builder.AddComponentParameter(3, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, onClick));
        builder.AddComponentParameter(4, "Class", "flex-1 py-3");
        builder.AddComponentParameter(5, "Style", ActionButtonStyle);
        builder.AddAttribute(6, "ChildContent", (RenderFragment)(label => label.AddContent(0, text)));
        builder.CloseComponent();
        builder.CloseRegion();
    }
}
