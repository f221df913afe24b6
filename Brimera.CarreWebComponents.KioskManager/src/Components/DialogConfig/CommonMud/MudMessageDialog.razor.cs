/*
 * Builds a message dialog by hand in the render tree instead of markup. A KioskDlgShell wrapper
 * gets the title, a width cap and a close callback, plus two render fragments: RenderBody for the
 * text and RenderFooter for the buttons. Each fragment reads ViewModel again whenever the shell
 * renders it. Each block of text and each button is added only when its string has content, so one
 * component covers plain notices, single-button alerts and two-button confirmations.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using MudBlazor;
using Brimera.CarreWebComponents.Models;

namespace Brimera.CarreWebComponents.KioskManager.Components.DialogConfig.CommonMud;

/// <summary>
/// Boîte d'information — KDlg.
/// </summary>
public class MudMessageDialog : ComponentBase
{
    /// <summary>
    /// Required: it defaults to null, so rendering without it throws on the first ViewModel access
    /// in BuildRenderTree.
    /// </summary>
    [Parameter] public MessageDialogModel ViewModel { get; set; } = default!;

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<KioskDlgShell>(0);
        builder.AddComponentParameter(1, "Title", ViewModel.Title);
        // CSS min() caps the width at 400px but shrinks on narrow screens; a 360px-wide viewport
        // gives 342px.
        builder.AddComponentParameter(2, "MaxWidth", "min(400px, 95vw)");
        // Closing the shell goes through the same Cancel as the cancel button, so dismissing the
        // dialog counts as cancelling.
        builder.AddComponentParameter(3, "OnClose", EventCallback.Factory.Create(this, ViewModel.Cancel));
        builder.AddAttribute(4, "ChildContent", (RenderFragment)RenderBody);
        // Sequence 16 picks up after the numbers used inside RenderBody (5–15), so every sequence
        // literal in the class is distinct.
        builder.AddAttribute(16, "Footer", (RenderFragment)RenderFooter);
        builder.CloseComponent();
    }

    private void RenderBody(RenderTreeBuilder builder)
    {
        // A whitespace-only message such as "   " renders nothing rather than an empty line.
        if (!string.IsNullOrWhiteSpace(ViewModel.Message))
        {
            builder.OpenComponent<MudText>(5);
            builder.AddComponentParameter(6, "Align", Align.Center);
            builder.AddComponentParameter(7, "Style", "line-height:1.5;");
            builder.AddAttribute(8, "ChildContent", (RenderFragment)(content => content.AddContent(9, ViewModel.Message)));
            builder.CloseComponent();
        }

        if (!string.IsNullOrWhiteSpace(ViewModel.Detail))
        {
            builder.OpenComponent<MudText>(10);
            builder.AddComponentParameter(11, "Typo", Typo.button);
            builder.AddComponentParameter(12, "Align", Align.Center);
            builder.AddComponentParameter(13, "Color", Color.Secondary);
            builder.AddAttribute(14, "ChildContent", (RenderFragment)(content => content.AddContent(15, ViewModel.Detail)));
            builder.CloseComponent();
        }
    }

    private void RenderFooter(RenderTreeBuilder builder)
    {
        // This check is IsNullOrEmpty, unlike the whitespace check in the body, so a caption of "
        // " still produces a button. With TextCancel null or empty, the dialog shows only the
        // validate button.
        if (!string.IsNullOrEmpty(ViewModel.TextCancel))
        {
            builder.OpenComponent<MudButton>(17);
            builder.AddComponentParameter(18, "Variant", Variant.Outlined);
            builder.AddComponentParameter(19, "Color", Color.Default);
            builder.AddComponentParameter(20, "FullWidth", true);
            builder.AddComponentParameter(21, "Size", Size.Large);
            builder.AddComponentParameter(22, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, ViewModel.Cancel));
            builder.AddAttribute(23, "ChildContent", (RenderFragment)(content => content.AddContent(24, ViewModel.TextCancel)));
            builder.CloseComponent();
        }

        // With both captions empty, the footer is empty and the dialog can only be left through
        // the shell's close.
        if (!string.IsNullOrEmpty(ViewModel.TextValid))
        {
            builder.OpenComponent<MudButton>(25);
            builder.AddComponentParameter(26, "Variant", Variant.Filled);
            builder.AddComponentParameter(27, "Color", Color.Primary);
            builder.AddComponentParameter(28, "FullWidth", true);
            builder.AddComponentParameter(29, "Size", Size.Large);
            builder.AddComponentParameter(30, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, ViewModel.Valid));
            builder.AddAttribute(31, "ChildContent", (RenderFragment)(content => content.AddContent(32, ViewModel.TextValid)));
            builder.CloseComponent();
        }
    }
}
