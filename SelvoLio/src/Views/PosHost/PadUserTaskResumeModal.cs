/*
 * Shows the recap of a time-clock check-in or check-out from UserTaskResumeOverlayViewModel inside
 * a PadModal. It has a header message, the employee, ticket-style lines, and print and close
 * buttons; end time and duration appear on check-out only. All data and actions come from the view
 * model: the buttons run its PrintCommand and CloseCommand, and the close label embeds
 * CountdownText. The component re-renders on each PropertyChanged of Vm, subscribing in
 * OnInitialized and unsubscribing in Dispose, so Vm must be set before initialisation.
 */
using SelvoLio.Views.TimeTracking;
using Brimera.Objects;
using SelvoLio.ViewModels;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;

namespace SelvoLio.Views.PosHost;

/// <summary>
/// Ticket recap du pointage (entree/sortie) : heure, duree de la journee,
/// imprimer le recapitulatif ou fermer avec compte a rebours.
/// </summary>
public class PadUserTaskResumeModal : ComponentBase, IDisposable
{
    /// <summary>
    /// Raw CSS added after the modal; utr-in and utr-out pick the header and footer colours for
    /// check-in and check-out.
    /// </summary>
    private const string Styles = "<style>\r\n.utr-panel { width: 94%; max-width: 380px; max-height: 96%; border-radius: 20px; background: var(--p-surface, #ffffff); color: var(--p-on-surface, #1e1e2e); }\r\n.utr-head { flex-shrink: 0; padding: 18px 12px 14px; text-align: center; color: #ffffff; }\r\n.utr-head i { display: block; width: 52px; height: 52px; margin: 0 auto 8px; border: 2.5px solid #ffffff; border-radius: 28px; font-size: 30px; font-style: normal; line-height: 52px; }\r\n.utr-head b { font-size: 18px; }\r\n.utr-in { background: var(--p-success, #2e7d32); }\r\n.utr-out { background: var(--p-primary, #1a1a2e); color: var(--p-on-primary, #ffffff); }\r\n.utr-head.utr-out i { border-color: var(--p-on-primary, #ffffff); }\r\n.utr-body { flex: 1; min-height: 0; overflow-y: auto; padding: 14px 16px; }\r\n.utr-user { display: block; margin: 0 0 12px; font-size: 16px; text-align: center; }\r\n.utr-ticket { padding: 10px 12px; border: 1px dashed #c9c9d0; border-radius: 12px; background: #ffffff; color: #1e1e2e; text-align: center; }\r\n.utr-ticket b { display: block; font-size: 15px; }\r\n.utr-ticket small { display: block; margin: 2px 0 8px; color: #8a8a94; font-size: 12px; }\r\n.utr-ticket hr { margin: 6px 0; border: 0; border-top: 1px solid #e3e3e8; }\r\n.utr-line { display: block; margin: 3px 0; overflow: hidden; font-size: 12px; text-align: left; }\r\n.utr-line span { float: left; color: #8a8a94; }\r\n.utr-line em { float: right; font-style: normal; font-weight: 700; }\r\n.utr-line em.utr-accent { color: var(--p-accent, #1e1e2e); }\r\n.utr-foot { flex-shrink: 0; padding: 10px 16px 16px; background: var(--p-surface, #ffffff); }\r\n.utr-foot button { display: block; width: 100%; height: 48px; margin: 0 0 8px; border-radius: 24px; font: inherit; font-size: 15px; cursor: pointer; touch-action: manipulation; }\r\n.utr-print { border: 0; background: var(--p-success, #2e7d32); color: #ffffff; font-weight: 700; }\r\n.utr-foot.utr-out .utr-print { background: var(--p-primary, #1a1a2e); color: var(--p-on-primary, #ffffff); }\r\n.utr-close { border: 1px solid var(--p-success, #2e7d32); background: transparent; color: inherit; }\r\n.utr-foot.utr-out .utr-close { border-color: var(--p-primary, #1a1a2e); }\r\n</style>";

    /// <summary>
    /// Declared nullable but dereferenced with ! everywhere, so the parent must supply it.
    /// </summary>
    [Parameter, EditorRequired] public UserTaskResumeOverlayViewModel? Vm { get; set; }

    protected override void OnInitialized()
    {
        // Any property change leads to a render, which is how the countdown in the close button
        // updates.
        Vm!.PropertyChanged += OnChanged;
    }

    private void OnChanged(object? sender, System.ComponentModel.PropertyChangedEventArgs args)
    {
        // Property changes can come from outside the renderer's context, so the render is
        // marshalled through InvokeAsync and the task discarded.
        _ = InvokeAsync(StateHasChanged);
    }

    public void Dispose()
    {
        // Detaches from the view model so its later changes no longer render this component.
        Vm!.PropertyChanged -= OnChanged;
    }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<PadModal>(0);
        // The recap panel is passed to PadModal with ZIndex 9300.
        builder.AddComponentParameter(1, "ZIndex", 9300);
        builder.AddComponentParameter(2, "PanelClass", "utr-panel");
        builder.AddAttribute(3, "ChildContent", (RenderFragment)BuildPanel);
        builder.CloseComponent();
        builder.AddMarkupContent(47, "\r\n\r\n");
        builder.AddMarkupContent(48, Styles);
    }

    private void BuildPanel(RenderTreeBuilder panel)
    {
        var vm = Vm!;
        // One class drives both the header and the footer, so both switch colours together.
        var sideClass = vm.IsCheckOut ? "utr-out" : "utr-in";

        // En-tete : message de confirmation du pointage
        panel.OpenElement(4, "header");
        panel.AddAttribute(5, "class", "utr-head " + sideClass);
        panel.AddMarkupContent(6, "<i aria-hidden=\"true\">✓</i>\r\n        ");
        panel.OpenElement(7, "b");
        panel.AddContent(8, vm.Message);
        panel.CloseElement();
        panel.CloseElement();
        panel.AddMarkupContent(9, "\r\n\r\n    ");

        // Corps : utilisateur puis ticket recapitulatif
        panel.OpenElement(10, "div");
        panel.AddAttribute(11, "class", "utr-body");
        panel.OpenElement(12, "b");
        panel.AddAttribute(13, "class", "utr-user");
        panel.AddContent(14, vm.UserTask.AffectedUserLogin);
        panel.CloseElement();
        panel.AddMarkupContent(15, "\r\n\r\n        ");
        panel.OpenElement(16, "section");
        panel.AddAttribute(17, "class", "utr-ticket");
        // Fixed heading markup; only the store name below it comes from the view model.
        panel.AddMarkupContent(18, "<b>CARRÉPOS POINTEUSE</b>\r\n            ");
        panel.OpenElement(19, "small");
        panel.AddContent(20, vm.StoreName);
        panel.CloseElement();
        panel.AddMarkupContent(21, "\r\n\r\n            ");
        // Line returns a RenderFragment, and AddContent renders it inline in the ticket.
        panel.AddContent(22, Line(TimeTrackingRes.EmployeeLabel, vm.UserTask.AffectedUserLogin, false));
        panel.AddMarkupContent(23, "\r\n            ");
        panel.AddContent(24, Line(TimeTrackingRes.DateLabel, vm.UserTask.BeginDate.ToString("dd/MM/yyyy"), false));
        panel.AddMarkupContent(25, "\r\n            <hr>\r\n            ");
        panel.AddContent(26, Line(TimeTrackingRes.StartTicketLabel, vm.StartTime.ToString("HH:mm"), false));
        if (vm.IsCheckOut)
        {
            // EndTime is nullable; when it is null, the line keeps its label and shows no value.
            panel.AddContent(27, Line(TimeTrackingRes.EndTicketLabel, vm.EndTime?.ToString("HH:mm"), false));
            panel.AddContent(28, Line(TimeTrackingRes.DurationLabel, vm.DurationText, true));
        }
        // The comment line is always rendered and accented, even when the comment is empty.
        panel.AddContent(29, Line(TimeTrackingRes.CommentTicketLabel, vm.UserTask.Comment, true));
        panel.AddMarkupContent(30, "\r\n            <hr>\r\n            ");
        panel.OpenElement(31, "small");
        panel.AddContent(32, vm.IsCheckOut ? TimeTrackingRes.ThankYouFooter : TimeTrackingRes.GoodShiftFooter);
        panel.CloseElement();
        panel.CloseElement();
        panel.CloseElement();
        panel.AddMarkupContent(33, "\r\n\r\n    ");

        // Pied : imprimer ou fermer avec compte a rebours
        panel.OpenElement(34, "div");
        panel.AddAttribute(35, "class", "utr-foot " + sideClass);
        panel.OpenElement(36, "button");
        panel.AddAttribute(37, "type", "button");
        panel.AddAttribute(38, "class", "utr-print");
        // Commands run with a null parameter; what printing or closing does next is up to the view
        // model.
        panel.AddAttribute(39, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => vm.PrintCommand.Execute(null)));
        panel.AddContent(40, TimeTrackingRes.PrintSummaryButton);
        panel.CloseElement();
        panel.AddMarkupContent(41, "\r\n        ");
        panel.OpenElement(42, "button");
        panel.AddAttribute(43, "type", "button");
        panel.AddAttribute(44, "class", "utr-close");
        panel.AddAttribute(45, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => vm.CloseCommand.Execute(null)));
        // CountdownText fills the format's placeholder, and it refreshes through the
        // PropertyChanged renders.
        panel.AddContent(46, string.Format(TimeTrackingRes.CloseWithoutPrintingFormat, vm.CountdownText));
        panel.CloseElement();
        panel.CloseElement();
    }

    /// <summary>
    /// Builds one label/value row as its own fragment, so sequence numbers 49 to 56 are local to it
    /// and stay fixed however many rows are rendered.
    /// </summary>
    private RenderFragment Line(string label, string? value, bool accent) => line =>
    {
        line.OpenElement(49, "p");
        line.AddAttribute(50, "class", "utr-line");
        line.OpenElement(51, "span");
        line.AddContent(52, label);
        line.CloseElement();
        line.AddMarkupContent(53, "\r\n        ");
        line.OpenElement(54, "em");
        // A null value makes Blazor omit the class attribute, so only accented rows get
        // utr-accent.
        line.AddAttribute(55, "class", accent ? "utr-accent" : null);
        line.AddContent(56, value);
        line.CloseElement();
        line.CloseElement();
    };
}
