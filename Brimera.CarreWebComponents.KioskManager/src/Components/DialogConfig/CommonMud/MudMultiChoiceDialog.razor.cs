/*
 * Renders a multi-select dialog in the same hand-built shell layout. The body has an optional
 * message and a CSS grid of clickable tiles, one per entry in ViewModel.Choices. Selection state
 * lives only in ViewModel.SelectedChoices. A tile click calls ToggleSelection, and because the
 * callback targets this component, Blazor re-renders it afterwards. That re-render checks
 * membership again to set each tile's "on" class and the visibility of its check mark. The footer
 * has a single validate button; cancelling happens only through the shell's close.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using MudBlazor;
using Brimera.CarreWebComponents.Models;

namespace Brimera.CarreWebComponents.KioskManager.Components.DialogConfig.CommonMud;

/// <summary>
/// Dialog multi-choix — KDlg.
/// </summary>
public class MudMultiChoiceDialog : ComponentBase
{
    [Parameter] public MultiChoiceDialogModel ViewModel { get; set; } = default!;

    /// <summary>
    /// SVG path markup passed straight to MudIcon's Icon parameter, drawn as the check mark inside
    /// each tile.
    /// </summary>
    private const string CheckIcon = "<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M9 16.17L4.83 12l-1.42 1.41L9 19 21 7l-1.41-1.41z\"/>";

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<KioskDlgShell>(0);
        builder.AddComponentParameter(1, "Title", ViewModel.Title);
        builder.AddComponentParameter(2, "MaxWidth", "min(480px, 95vw)");
        builder.AddComponentParameter(3, "OnClose", EventCallback.Factory.Create(this, ViewModel.Cancel));
        builder.AddAttribute(4, "ChildContent", (RenderFragment)RenderBody);
        // Sequence 33 follows the numbers used inside RenderBody (5–32), so every literal in the
        // class stays distinct.
        builder.AddAttribute(33, "Footer", (RenderFragment)RenderFooter);
        builder.CloseComponent();
    }

    private void RenderBody(RenderTreeBuilder builder)
    {
        if (!string.IsNullOrWhiteSpace(ViewModel.Message))
        {
            builder.OpenComponent<MudText>(5);
            builder.AddComponentParameter(6, "Typo", Typo.body2);
            builder.AddComponentParameter(7, "Align", Align.Center);
            builder.AddComponentParameter(8, "Color", Color.Secondary);
            builder.AddAttribute(9, "ChildContent", (RenderFragment)(content => content.AddContent(10, ViewModel.Message)));
            builder.CloseComponent();
        }

        builder.OpenElement(11, "div");
        builder.AddAttribute(12, "class", "kdlg-choice-grid");
        // The column count is written into inline CSS; a ColumnCount of 3 gives "repeat(3,1fr)",
        // which makes three equal columns, and extra choices wrap onto new rows.
        builder.AddAttribute(13, "style", "grid-template-columns:repeat(" + ViewModel.ColumnCount.ToString() + ",1fr);");

        foreach (ChoiceItem choice in ViewModel.Choices)
        {
            // The click lambda captures item, so each tile toggles its own choice.
            ChoiceItem item = choice;
            // Checked once per tile on each render; the result drives both the class and the check
            // mark below.
            bool selected = ViewModel.SelectedChoices.Contains(item);

            builder.OpenElement(14, "div");
            // Produces "kdlg-choice on" when selected and "kdlg-choice " (trailing space)
            // otherwise.
            builder.AddAttribute(15, "class", "kdlg-choice " + (selected ? "on" : ""));
            builder.AddAttribute(16, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => { ViewModel.ToggleSelection(item); }));

            builder.OpenElement(17, "span");
            builder.AddAttribute(18, "class", "kdlg-choice-check");
            // visibility:hidden keeps the check's space in the layout, so label text does not
            // shift when a tile is toggled.
            builder.AddAttribute(19, "style", selected ? "" : "visibility:hidden;");
            builder.OpenComponent<MudIcon>(20);
            builder.AddComponentParameter(21, "Icon", CheckIcon);
            builder.AddComponentParameter(22, "Size", Size.Small);
            builder.CloseComponent();
            builder.CloseElement();

            if (!string.IsNullOrWhiteSpace(item.IconUrl))
            {
                builder.OpenElement(23, "img");
                builder.AddAttribute(24, "src", item.IconUrl);
                builder.AddAttribute(25, "class", "kdlg-choice-img");
                // The attribute is added without a value, so the img carries alt with no text,
                // which screen readers treat as decorative.
                builder.AddAttribute(26, "alt");
                builder.CloseElement();
            }

            builder.OpenElement(27, "span");
            builder.AddAttribute(28, "class", "kdlg-choice-name");
            builder.AddContent(29, item.Label);
            builder.CloseElement();

            if (!string.IsNullOrWhiteSpace(item.Description))
            {
                builder.OpenElement(30, "span");
                builder.AddAttribute(31, "class", "kdlg-choice-desc");
                builder.AddContent(32, item.Description);
                builder.CloseElement();
            }

            builder.CloseElement();
        }

        builder.CloseElement();
    }

    private void RenderFooter(RenderTreeBuilder builder)
    {
        builder.OpenComponent<MudButton>(34);
        builder.AddComponentParameter(35, "Variant", Variant.Filled);
        builder.AddComponentParameter(36, "Color", Color.Primary);
        builder.AddComponentParameter(37, "Size", Size.Large);
        builder.AddComponentParameter(38, "Style", "min-width:160px;");
        builder.AddComponentParameter(39, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, ViewModel.Valid));
        // The caption is fixed here, unlike the view-model captions in the message dialog. The
        // button validates whatever is selected, even an empty selection.
        builder.AddAttribute(40, "ChildContent", (RenderFragment)(content => content.AddContent(41, "Valider")));
        builder.CloseComponent();
    }
}
