/*
 * Builds a single-row header for a form dialog. It has a BackButton wired to OnBack on the left, a
 * centred title block in the middle, and on the right any Actions fragment followed by a delete
 * icon button. Busy disables the back and delete buttons together. The delete button appears only
 * when the parent has bound OnDelete. When there is neither a delete handler nor Actions, a
 * fixed-width empty div takes the right-hand slot.
 */
using Brimera.ApplicationObjects;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using MudBlazor;

namespace Brimera.CarreWebComponents.BackOffice.Components;

[Authorize]
public class FormDialogHeader : ComponentBase
{
    private const string DeleteIcon = "<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M6 19c0 1.1.9 2 2 2h8c1.1 0 2-.9 2-2V7H6v12zM19 4h-3.5l-1-1h-5l-1 1H5v2h14V4z\"/>";

    [Parameter, EditorRequired] public string Title { get; set; } = string.Empty;
    [Parameter, EditorRequired] public string BackLabel { get; set; } = string.Empty;
    [Parameter] public string? DeleteLabel { get; set; } = string.Empty;
    [Parameter] public bool Busy { get; set; }
    [Parameter] public string? Overline { get; set; }
    [Parameter] public EventCallback OnBack { get; set; }
    [Parameter] public EventCallback OnDelete { get; set; }
    [Parameter] public RenderFragment? Actions { get; set; }

    [Inject] private EstablishmentCurrency Currency { get; set; } = default!;

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "d-flex align-center pa-2");

        builder.OpenComponent<BackButton>(3);
        builder.AddComponentParameter(4, "Disabled", Busy);
        // OnBack is handed on as BackButton's parameterless OnClick, and BackButton adapts it to
        // the MudIconButton click.
        builder.AddComponentParameter(5, "OnClick", EventCallback.Factory.Create(this, OnBack));
        builder.AddComponentParameter(6, "AriaLabel", BackLabel);
        builder.CloseComponent();

        builder.OpenElement(8, "div");
        builder.AddAttribute(9, "class", "fdh-title flex-grow-1 mx-2");
        // The overline is shown above the title, upper-cased, only when it has visible text;
        // otherwise the title block holds just the h6 title.
        if (!string.IsNullOrWhiteSpace(Overline))
        {
            builder.OpenComponent<MudText>(11);
            builder.AddComponentParameter(12, "Typo", Typo.button);
            builder.AddComponentParameter(13, "Align", Align.Center);
            builder.AddComponentParameter(14, "Class", "d-block");
            builder.AddComponentParameter(15, "ChildContent", (RenderFragment)(content => content.AddContent(16, Overline.ToUpper())));
            builder.CloseComponent();
        }
        builder.OpenComponent<MudText>(17);
        builder.AddComponentParameter(18, "Typo", Typo.h6);
        builder.AddComponentParameter(19, "Align", Align.Center);
        builder.AddComponentParameter(20, "ChildContent", (RenderFragment)(content => content.AddContent(21, Title)));
        builder.CloseComponent();
        builder.CloseElement();

        // When Actions is given, it sits between the title block and the delete button; a null
        // fragment adds nothing.
        builder.AddContent(23, Actions);
        // HasDelegate is false when the parent has not bound OnDelete, so the delete button is
        // left out entirely rather than shown without a handler.
        if (OnDelete.HasDelegate)
        {
            builder.OpenComponent<MudIconButton>(24);
            builder.AddComponentParameter(25, "Icon", DeleteIcon);
            builder.AddComponentParameter(26, "Color", Color.Error);
            builder.AddComponentParameter(27, "Disabled", Busy);
            // As with the back button, the parameterless OnDelete is adapted to MudIconButton's
            // MouseEventArgs callback, and DeleteLabel supplies both the tooltip and the
            // accessible name.
            builder.AddComponentParameter(28, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, OnDelete));
            builder.AddComponentParameter(29, "aria-label", DeleteLabel);
            builder.AddComponentParameter(30, "title", DeleteLabel);
            builder.CloseComponent();
        }
        else if (Actions == null)
        {
            // The fixed 48px spacer fills the right-hand slot opposite the back button, so the
            // flex-grow title block sits between two equal widths.
            builder.AddMarkupContent(31, "<div style=\"width: 48px;\"></div>");
        }

        builder.CloseElement();
    }
}
