/*
 * Lays out a dialog's buttons in this order: an optional outlined delete button in the error
 * colour, an outlined cancel button, then a filled primary save button, each at least 120px wide.
 * Delete appears only when OnDelete is bound, and its mr-auto class gives it an automatic right
 * margin so it sits apart from the other two. Busy disables every button, and save also needs
 * CanSave.
 */
using Brimera.ApplicationObjects;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using MudBlazor;

namespace Brimera.CarreWebComponents.BackOffice.Components;

// Boutons annuler / enregistrer et suppression des dialogues d'édition :
// 120px minimum, la suppression alignée à gauche.
[Authorize]
public class EditDialogActions : ComponentBase
{
    [Parameter, EditorRequired] public string SaveLabel { get; set; } = string.Empty;
    [Parameter, EditorRequired] public string CancelLabel { get; set; } = string.Empty;
    [Parameter] public string DeleteLabel { get; set; } = string.Empty;
    /// <summary>
    /// Defaults to false, so save stays disabled until the parent sets CanSave.
    /// </summary>
    [Parameter] public bool CanSave { get; set; }
    [Parameter] public bool Busy { get; set; }
    [Parameter] public EventCallback OnSave { get; set; }
    [Parameter] public EventCallback OnCancel { get; set; }
    [Parameter] public EventCallback OnDelete { get; set; }

    [Inject] private EstablishmentCurrency Currency { get; set; } = default!;

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        if (OnDelete.HasDelegate)
        {
            builder.OpenComponent<MudButton>(0);
            builder.AddComponentParameter(1, "Variant", Variant.Outlined);
            builder.AddComponentParameter(2, "Color", Color.Error);
            builder.AddComponentParameter(3, "Disabled", Busy);
            // EventCallback.Factory.Create adapts the parameterless callback to the MouseEventArgs
            // callback that MudButton's OnClick takes. Cancel and save are wrapped the same way.
            builder.AddComponentParameter(4, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, OnDelete));
            builder.AddComponentParameter(5, "Class", "mr-auto");
            builder.AddComponentParameter(6, "Style", "min-width: 120px");
            builder.AddAttribute(7, "ChildContent", (RenderFragment)(content => content.AddContent(8, DeleteLabel)));
            builder.CloseComponent();
        }

        builder.OpenComponent<MudButton>(9);
        builder.AddComponentParameter(10, "Variant", Variant.Outlined);
        builder.AddComponentParameter(11, "Disabled", Busy);
        builder.AddComponentParameter(12, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, OnCancel));
        builder.AddComponentParameter(13, "Style", "min-width: 120px");
        builder.AddAttribute(14, "ChildContent", (RenderFragment)(content => content.AddContent(15, CancelLabel)));
        builder.CloseComponent();
        // Adds a line-break text node between cancel and save only. No such node separates delete
        // from cancel.
        builder.AddMarkupContent(16, "\r\n");

        builder.OpenComponent<MudButton>(17);
        builder.AddComponentParameter(18, "Variant", Variant.Filled);
        builder.AddComponentParameter(19, "Color", Color.Primary);
        // The button is enabled only when both hold: Busy is false and CanSave is true. Busy true
        // with CanSave true, or Busy false with CanSave false, both give a disabled button.
        builder.AddComponentParameter(20, "Disabled", Busy || !CanSave);
        builder.AddComponentParameter(21, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, OnSave));
        builder.AddComponentParameter(22, "Style", "min-width: 120px");
        builder.AddAttribute(23, "ChildContent", (RenderFragment)(content => content.AddContent(24, SaveLabel)));
        builder.CloseComponent();
    }
}
