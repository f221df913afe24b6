/*
 * Shows a tab that toggles a bar of ten digit buttons, each feeding the order view model's
 * QtyDigitCommand. Visibility belongs to the parent: the tab only raises OnToggle, and the bar
 * renders while the Visible parameter is true. While Vm.Value is non-empty, the tab shows it after
 * ×.
 */
using SelvoLio.ViewModels;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;

namespace SelvoLio.Views.PosHost;

public class PadQtyBar : ComponentBase
{
    [Parameter, EditorRequired]
    public PosOrderViewModel Vm { get; set; }

    [Parameter]
    public bool Visible { get; set; }

    [Parameter]
    public EventCallback OnToggle { get; set; }

    /// <summary>
    /// Vrai quand une quantité est en cours de saisie : la languette l'affiche après <c>×</c>.
    /// </summary>
    bool HasValue => !string.IsNullOrEmpty(Vm.Value);

    /// <summary>
    /// Shared by every instance; the order 0..9 fills the ten grid columns from left to right.
    /// </summary>
    static readonly string[] S_Digits = new[] { "0", "1", "2", "3", "4", "5", "6", "7", "8", "9" };

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "pqb-tab");
        builder.AddAttribute(2, "role", "button");
        // The label follows Visible, so it always names what the next tap does.
        builder.AddAttribute(3, "aria-label", Visible ? "Masquer la barre de quantité" : "Afficher la barre de quantité");
        builder.AddAttribute(4, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, OnToggle));
        // An empty value renders no text, so the tab matches :empty and stays 20px wide and faint.
        // A value of "3" shows "×3" and widens the tab.
        builder.AddContent(5, HasValue ? "×" + Vm.Value : null);
        builder.CloseElement();

        if (Visible)
        {
            builder.OpenElement(6, "div");
            builder.AddAttribute(7, "class", "pqb");

            foreach (var digit in S_Digits)
            {
                builder.OpenElement(8, "button");
                builder.AddAttribute(9, "type", "button");
                // Each button captures its own digit string and passes it to the command.
                builder.AddAttribute(10, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => Vm.QtyDigitCommand.Execute(digit)));
                builder.AddContent(11, digit);
                builder.CloseElement();
            }

            builder.CloseElement();
        }

        builder.AddMarkupContent(12, """
            <style>
                .pqb { display: grid; grid-template-columns: repeat(10, 1fr); height: 40px; padding: 0 2px; background: var(--pad-paper-2, #ececf0); }

                .pqb button { min-width: 0; margin: 2px 1px; padding: 0; border: 1px solid var(--p-divider, #e0e0e0); border-radius: var(--pad-radius, 12px); background: var(--p-surface, #ffffff); color: var(--p-on-surface, #1e1e2e); font: inherit; font-size: 18px; font-weight: 700; cursor: pointer; touch-action: manipulation; }

                /* Languette de la source : 20 × 40, argent à 30 %, coins droits arrondis. Elle s'élargit pour afficher la quantité préparée. */
                .pqb-tab { position: absolute; left: 0; bottom: var(--psa-qty-h, 0px); z-index: 2; display: flex; align-items: center; justify-content: center; min-width: 20px; height: 40px; box-sizing: border-box; border-radius: 0 12px 12px 0; background: rgba(192, 192, 192, .3); color: var(--p-on-surface, #1e1e2e); font-size: 15px; font-weight: 700; touch-action: manipulation; }

                .pqb-tab:not(:empty) { padding: 0 8px; background: rgba(192, 192, 192, .85); }
            </style>
            """);
    }
}
