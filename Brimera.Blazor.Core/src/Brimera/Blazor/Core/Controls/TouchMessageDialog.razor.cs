/*
 * Wraps TouchDialog to show a text message with an optional detail line, forwarding the title,
 * accent, centering and button settings and supplying its own body as ChildContent. A cancel,
 * whether from the button or a tap on the backdrop, raises OnClose directly. A confirm runs
 * OnConfirm and then OnClose through ConfirmAsync. The component never changes Visible itself, so
 * the caller closes the dialog by reacting to OnClose.
 */
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace Brimera.Blazor.Core.Controls;

/// <summary>
/// Variante texte de <see cref="TouchDialog"/> : message court, détail optionnel et validation qui ferme le dialogue.
/// </summary>
public class TouchMessageDialog : ComponentBase
{
    [Parameter]
    public bool Visible { get; set; }

    [Parameter]
    public string Title { get; set; } = string.Empty;

    [Parameter]
    [EditorRequired]
    public string Message { get; set; } = string.Empty;

    /// <summary>
    /// Fond du bandeau de titre, relayé au <see cref="TouchDialog"/>.
    /// </summary>
    [Parameter]
    public string? AccentColor { get; set; }

    /// <summary>
    /// Relais vers <see cref="TouchDialog.Centered"/> : place le message au centre de l'écran au lieu du bas.
    /// </summary>
    [Parameter]
    public bool Centered { get; set; }

    [Parameter]
    public string? Detail { get; set; }

    [Parameter]
    public bool ShowCancel { get; set; } = true;

    [Parameter]
    public string ConfirmText { get; set; } = "Valider";

    [Parameter]
    public string CancelText { get; set; } = "Annuler";

    [Parameter]
    public EventCallback OnConfirm { get; set; }

    [Parameter]
    public EventCallback OnClose { get; set; }

    /// <summary>
    /// Awaits each callback in turn, so OnClose starts only once OnConfirm has finished. If
    /// OnConfirm throws, OnClose is not raised.
    /// </summary>
    private async Task ConfirmAsync()
    {
        await OnConfirm.InvokeAsync();
        await OnClose.InvokeAsync();
    }

    /// <summary>
    /// Message goes through the body fragment rather than TouchDialog.Message, so it gets the
    /// larger centered style. Parameters that are not forwarded, such as Floating and
    /// ConfirmDisabled, keep TouchDialog's defaults.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<TouchDialog>(0);
        builder.AddComponentParameter(1, nameof(TouchDialog.Visible), Visible);
        builder.AddComponentParameter(2, nameof(TouchDialog.Title), Title);
        builder.AddComponentParameter(3, nameof(TouchDialog.AccentColor), AccentColor);
        builder.AddComponentParameter(4, nameof(TouchDialog.Centered), Centered);
        builder.AddComponentParameter(5, nameof(TouchDialog.ShowCancel), ShowCancel);
        builder.AddComponentParameter(6, nameof(TouchDialog.ConfirmText), ConfirmText);
        builder.AddComponentParameter(7, nameof(TouchDialog.CancelText), CancelText);
        // Wraps the caller's OnClose with this component as receiver, so it becomes TouchDialog's
        // cancel for both the backdrop and the cancel button.
        builder.AddComponentParameter(8, nameof(TouchDialog.OnCancel), EventCallback.Factory.Create(this, OnClose));
        builder.AddComponentParameter(9, nameof(TouchDialog.OnConfirm), EventCallback.Factory.Create(this, ConfirmAsync));
        builder.AddComponentParameter(10, nameof(TouchDialog.ChildContent), (RenderFragment)RenderBody);
        builder.CloseComponent();

        // As in TouchDialog, this is emitted whether or not Visible is set. Its rules rely on the
        // --td-* tokens, which the body inherits because it sits inside TouchDialog's panel.
        builder.AddMarkupContent(20, Styles);
    }

    private void RenderBody(RenderTreeBuilder body)
    {
        body.OpenElement(11, "div");
        // When centered, tmd-body-plain removes the inner frame, since the centered panel already
        // provides one.
        body.AddAttribute(12, "class", Centered ? "tmd-body tmd-body-plain" : "tmd-body");

        body.OpenElement(13, "div");
        body.AddAttribute(14, "class", "tmd-message");
        body.AddContent(15, Message);
        body.CloseElement();

        // A null, empty or whitespace-only Detail renders no detail line.
        if (!string.IsNullOrWhiteSpace(Detail))
        {
            body.OpenElement(16, "div");
            body.AddAttribute(17, "class", "tmd-detail");
            body.AddContent(18, Detail);
            body.CloseElement();
        }

        body.CloseElement();
    }

    /// <summary>
    /// tmd-message uses pre-wrap, so line breaks in Message are shown as written, and the detail
    /// line takes the muted token colour.
    /// </summary>
    private const string Styles = """
        <style>
            .tmd-body {
                padding: 12px;
                border-radius: 10px;
                border: 1px solid var(--td-border);
                background-color: var(--td-surface);
            }

            /* Centre, le panneau porte deja son cadre : un second encadre autour du texte ferait double. */
            .tmd-body-plain {
                padding: 0;
                border: none;
                background-color: transparent;
            }

            .tmd-message {
                white-space: pre-wrap;
                font-size: 16px;
                font-weight: 600;
                text-align: center;
                line-height: 1.35;
            }

            .tmd-detail {
                margin-top: 6px;
                font-size: 13px;
                text-align: center;
                line-height: 1.35;
                color: var(--td-muted);
            }
        </style>
        """;
}
