/*
 * Renders an information dialog from an InfoInputDialogModel, wrapping KioskDlgShell with the
 * model's title, a fixed "Information" kicker, a capped width and two render fragments. The body
 * shows the message if it has visible text, then one label/value row per item if the list is
 * non-empty. Both the shell's close event and the footer button call ViewModel.Close, with this
 * component as receiver so it re-renders afterwards. ViewModel must be set before the first
 * render, since every fragment reads it directly.
 */
using Brimera.CarreWebComponents.Models;
using Brimera.CarreWebComponents.KioskManager.Components;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using MudBlazor;

namespace Brimera.CarreWebComponents.KioskManager.Components.DialogConfig.CommonMud;

public class MudInfoInputDialog : ComponentBase
{
    [Parameter]
    public InfoInputDialogModel ViewModel { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<KioskDlgShell>(0);
        builder.AddComponentParameter(1, "Title", ViewModel.Title);
        builder.AddComponentParameter(2, "Kicker", "Information");
        // CSS min picks the smaller value: on a 400px-wide viewport, 95vw is 380px, so the dialog
        // is 380px wide.
        builder.AddComponentParameter(3, "MaxWidth", "min(540px, 95vw)");
        builder.AddComponentParameter(4, "OnClose", EventCallback.Factory.Create(this, ViewModel.Close));
        // Body and footer are passed as method groups, so they read ViewModel each time the shell
        // renders them.
        builder.AddAttribute(5, "ChildContent", (RenderFragment)RenderBody);
        builder.AddAttribute(6, "Footer", (RenderFragment)RenderFooter);
        builder.CloseComponent();
    }

    private void RenderBody(RenderTreeBuilder builder)
    {
        // A message of only spaces counts as absent and renders nothing.
        if (!string.IsNullOrWhiteSpace(ViewModel.Message))
        {
            builder.OpenComponent<MudText>(0);
            builder.AddComponentParameter(1, "Align", Align.Center);
            builder.AddComponentParameter(2, "Style", "font-weight:600;");
            builder.AddAttribute(3, "ChildContent", (RenderFragment)(content => content.AddContent(0, ViewModel.Message)));
            builder.CloseComponent();
        }

        // An empty list skips the paper, so no empty bordered box appears.
        if (ViewModel.Items.Count > 0)
        {
            // Sequence numbers continue from the message block so both optional blocks stay
            // distinct when the diff compares renders.
            builder.OpenComponent<MudPaper>(4);
            builder.AddComponentParameter(5, "Outlined", true);
            builder.AddComponentParameter(6, "Class", "pa-0");
            builder.AddComponentParameter(7, "Style", "overflow:hidden;border-radius:12px;");
            builder.AddAttribute(8, "ChildContent", (RenderFragment)RenderItems);
            builder.CloseComponent();
        }
    }

    private void RenderItems(RenderTreeBuilder builder)
    {
        // Each row reuses the same sequence numbers, and with no key, rows are matched by position
        // when items change.
        foreach (var item in ViewModel.Items)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "d-flex justify-space-between px-3 py-2");
            builder.AddAttribute(2, "style", "border-bottom:1px solid var(--mud-palette-divider);gap:10px;");

            builder.OpenComponent<MudText>(3);
            builder.AddComponentParameter(4, "Typo", Typo.body2);
            builder.AddComponentParameter(5, "Color", Color.Secondary);
            builder.AddAttribute(6, "ChildContent", (RenderFragment)(content => content.AddContent(0, item.Label)));
            builder.CloseComponent();

            builder.OpenComponent<MudText>(7);
            builder.AddComponentParameter(8, "Typo", Typo.body2);
            builder.AddComponentParameter(9, "Style", "font-weight:600;text-align:right;");
            builder.AddAttribute(10, "ChildContent", (RenderFragment)(content => content.AddContent(0, item.Value)));
            builder.CloseComponent();

            builder.CloseElement();
        }
    }

    private void RenderFooter(RenderTreeBuilder builder)
    {
        builder.OpenComponent<MudButton>(0);
        builder.AddComponentParameter(1, "Variant", Variant.Filled);
        builder.AddComponentParameter(2, "Color", Color.Primary);
        builder.AddComponentParameter(3, "FullWidth", true);
        builder.AddComponentParameter(4, "Size", Size.Large);
        builder.AddComponentParameter(5, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, ViewModel.Close));
        // Only a null label falls back to "Fermer"; an empty string renders an empty button.
        builder.AddAttribute(6, "ChildContent", (RenderFragment)(content => content.AddContent(0, ViewModel.TextClose ?? "Fermer")));
        builder.CloseComponent();
    }
}
