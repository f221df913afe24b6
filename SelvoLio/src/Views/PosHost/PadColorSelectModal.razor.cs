/*
 * Shows the Pad's colour selection dialog: a modal panel with a header holding the dialog model's
 * title and a close button, and a body holding the colour grid. The dialog model's callback is the
 * only way out. Picking a colour in the grid calls it with true and that colour, and the close
 * button calls it with false and null. A scoped style block follows the modal on every render.
 */
using SelvoLio.ViewModels;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;

namespace SelvoLio.Views.PosHost;

/// <summary>
/// Sélecteur de couleur du Pad (<see cref="ColorSelectDialogModel"/>) : une fenêtre modale avec le titre, un bouton de retour et la grille des couleurs
/// (<see cref="PadColorPicker"/>). Le choix d'une couleur la rend au rappel ; le retour rend false sans couleur.
/// </summary>
public class PadColorSelectModal : ComponentBase
{
    [Parameter, EditorRequired]
    public ColorSelectDialogModel Vm { get; set; }

    /// <summary>
    /// The null-conditional call means that, with no callback set on the model, a pick has no
    /// effect and the dialog stays as it is.
    /// </summary>
    private void Pick(string color) => Vm.Callback?.Invoke(true, color);

    /// <summary>
    /// Unlike a pick, the callback gets false and no colour, so the caller can tell a dismissal
    /// from a choice.
    /// </summary>
    private void Cancel() => Vm.Callback?.Invoke(false, null);

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // The modal wraps the whole dialog; the header and the body below are passed to it as its
        // child content fragment.
        builder.OpenComponent<PadModal>(0);
        builder.AddComponentParameter(1, "ZIndex", 9300);
        builder.AddComponentParameter(2, "PanelClass", "pcs-panel");
        builder.AddAttribute(3, "ChildContent", (RenderFragment)(content =>
        {
            content.OpenElement(4, "div");
            content.AddAttribute(5, "class", "pcs-head");
            content.OpenElement(6, "span");
            content.AddContent(7, Vm.Title);
            content.CloseElement();
            content.OpenElement(9, "button");
            content.AddAttribute(10, "type", "button");
            content.AddAttribute(11, "aria-label", PadRes.Back);
            // The close button in the header goes through Cancel, so it answers the callback in
            // the same way as any other cancellation.
            content.AddAttribute(12, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, Cancel));
            content.AddMarkupContent(13, "✕");
            content.CloseElement();
            content.CloseElement();

            content.OpenElement(15, "div");
            content.AddAttribute(16, "class", "pcs-body");
            content.OpenComponent<PadColorPicker>(17);
            // The picker receives the whole dialog model and reads the colours it shows from it.
            content.AddComponentParameter(18, "Vm", Vm);
            // The cast turns the method group into a delegate; without it the call would not
            // compile, because the parameter value is typed as object.
            content.AddComponentParameter(19, "OnPick", (Action<string>)Pick);
            content.CloseComponent();
            content.CloseElement();
        }));
        builder.CloseComponent();

        // The style block is a sibling of the modal, outside the panel, so the .pcs-* rules reach
        // the panel class passed above.
        builder.AddMarkupContent(21, Styles);
    }

    private const string Styles = """
<style>
.pcs-panel { width: 94%; max-width: 640px; max-height: 94%; border-radius: 16px; background: var(--p-surface, #ffffff); color: var(--p-on-surface, #1e1e2e); }
.pcs-head { flex-shrink: 0; display: flex; align-items: center; padding: 10px 8px 10px 16px; background: var(--p-primary, #1a1a2e); color: var(--p-on-primary, #ffffff); font-size: 17px; font-weight: 700; }
.pcs-head span { flex: 1; min-width: 0; }
.pcs-head button { width: 40px; height: 40px; border: none; border-radius: 20px; background: transparent; color: inherit; font-size: 16px; font-weight: 700; cursor: pointer; touch-action: manipulation; }
.pcs-body { flex: 1; min-height: 0; overflow-y: auto; padding: 4px 12px 12px; }
</style>
""";
}
