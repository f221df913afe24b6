/*
 * Modal dialog that draws nothing while IsVisible is false. Otherwise it renders a dimmed overlay
 * holding a panel with a title bar, the caller's ChildContent and an optional footer with cancel
 * and confirm buttons. Visibility is two-way bound: every way of closing goes through Close, which
 * clears the local flag and reports false through IsVisibleChanged so the parent's copy follows.
 * Confirm and cancel run the caller's callback first and then close. The title bar's × button and
 * the overlay click close without calling either callback.
 */
using Brimera.CarreWebComponents.Resources;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.Localization;

namespace Brimera.CarreWebComponents.Components.Shared;

public class DialogBox : ComponentBase
{
    [Parameter] public bool IsVisible { get; set; }
    [Parameter] public EventCallback<bool> IsVisibleChanged { get; set; }
    
    [Parameter] public RenderFragment? ChildContent { get; set; }
    
    [Parameter, EditorRequired] public string Title { get; set; } = string.Empty;
    
    [Parameter] public bool ShowFooter { get; set; } = true;
    [Parameter] public bool ShowCancelButton { get; set; } = true;
    [Parameter] public bool ShowConfirmButton { get; set; } = true;
    /// <summary>
    /// Only the confirm label is a parameter. The cancel label comes from the localizer's Cancel
    /// entry.
    /// </summary>
    [Parameter] public string ConfirmButtonText { get; set; } = "Confirmer";
    [Parameter] public bool CloseOnOverlayClick { get; set; } = true;
    
    [Parameter] public EventCallback OnConfirm { get; set; }
    [Parameter] public EventCallback OnCancel { get; set; }

    [Inject] private IStringLocalizer<Resources.Shared> Localizer { get; set; } = null!;

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // Returning before any element is opened leaves an empty render tree, so the overlay and
        // all its handlers disappear.
        if (!IsVisible)
        {
            return;
        }

        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "fixed inset-0 bg-black/50 backdrop-blur-sm flex items-center justify-center z-50 p-4 animate-in fade-in duration-200");
        // Fires for clicks on the dimmed backdrop. OnOverlayClick then checks CloseOnOverlayClick
        // to decide whether to close.
        builder.AddAttribute(2, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, OnOverlayClick));

        builder.OpenElement(3, "div");
        builder.AddAttribute(4, "class", "bg-white dark:bg-gray-900 rounded-xl shadow-xl w-full max-w-lg max-h-[90vh] flex flex-col overflow-hidden animate-in zoom-in-95 duration-200 ring-1 ring-black/5");
        // Stops clicks inside the panel from bubbling up to the overlay. Without it, every click
        // in the dialog body would count as a backdrop click and could close the dialog.
        builder.AddEventStopPropagationAttribute(5, "onclick", true);

        builder.OpenElement(6, "div");
        builder.AddAttribute(7, "class", "flex items-center justify-between p-4 border-b border-border");
        builder.OpenElement(8, "h2");
        builder.AddAttribute(9, "class", "text-lg font-semibold text-primary dark:text-white m-0");
        builder.AddContent(10, Title);
        builder.CloseElement();
        builder.AddMarkupContent(11, "\r\n                ");
        builder.OpenElement(12, "button");
        builder.AddAttribute(13, "class", "w-8 h-8 rounded flex items-center justify-center text-secondary hover:bg-slate-100 hover:text-danger dark:text-gray-400 dark:hover:bg-gray-800 dark:hover:text-red-400 transition-colors text-xl");
        builder.AddAttribute(14, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, Close));
        builder.AddMarkupContent(15, "\r\n                    &times;\r\n                ");
        builder.CloseElement();
        builder.CloseElement();

        builder.AddMarkupContent(16, "\r\n            \r\n            ");

        builder.OpenElement(17, "div");
        builder.AddAttribute(18, "class", "p-6 overflow-y-auto");
        builder.AddContent(19, ChildContent);
        builder.CloseElement();

        // The cancel and confirm blocks keep their own sequence numbers whether or not the other
        // one is shown. This lets the diff match each button across renders where the flags
        // change.
        if (ShowFooter)
        {
            builder.OpenElement(20, "div");
            builder.AddAttribute(21, "class", "p-4 border-t border-border flex justify-end gap-3 bg-slate-50 dark:bg-gray-800 dark:border-gray-700 transition-colors");
            if (ShowCancelButton)
            {
                builder.OpenElement(22, "button");
                builder.AddAttribute(23, "class", "px-4 py-2 border border-border rounded-lg text-sm font-medium text-primary hover:bg-white hover:border-gray-300 transition-colors bg-white dark:bg-gray-700 dark:text-gray-200 dark:border-gray-600 dark:hover:bg-gray-600");
                builder.AddAttribute(24, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, OnCancelClick));
                builder.AddContent(25, (string)Localizer["Cancel"]);
                builder.CloseElement();
            }
            if (ShowConfirmButton)
            {
                builder.OpenElement(26, "button");
                builder.AddAttribute(27, "class", "px-4 py-2 bg-blue-600 text-white rounded-lg text-sm font-medium hover:bg-blue-700 transition-colors shadow-sm dark:bg-blue-600 dark:hover:bg-blue-700");
                builder.AddAttribute(28, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, OnConfirmClick));
                builder.AddContent(29, ConfirmButtonText);
                builder.CloseElement();
            }
            builder.CloseElement();
        }

        builder.CloseElement();
        builder.CloseElement();
    }

    /// <summary>
    /// The local flag is set before notifying, so this component's next render already hides the
    /// dialog. This holds even when no parent handles IsVisibleChanged.
    /// </summary>
    private async Task Close()
    {
        IsVisible = false;
        await IsVisibleChanged.InvokeAsync(IsVisible);
    }

    private async Task OnOverlayClick()
    {
        if (CloseOnOverlayClick)
        {
            await Close();
        }
    }

    /// <summary>
    /// The dialog closes after OnConfirm completes, and it also closes when no handler is attached.
    /// If OnConfirm throws, the exception propagates and the dialog stays open.
    /// </summary>
    private async Task OnConfirmClick()
    {
        if (OnConfirm.HasDelegate) await OnConfirm.InvokeAsync();
        await Close();
    }

    /// <summary>
    /// Same order as OnConfirmClick, with OnCancel in place of OnConfirm.
    /// </summary>
    private async Task OnCancelClick()
    {
        if (OnCancel.HasDelegate) await OnCancel.InvokeAsync();
        await Close();
    }
}
