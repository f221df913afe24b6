/*
 * Renders a dialog that lets the user choose which receipts to print: an order receipt and a bank
 * receipt, each shown only when the model says one exists. Tapping a row calls the matching toggle
 * on the model. The next render reads the Order and Bank flags back to draw the checkmark and
 * highlight. The print button is disabled when the model reports nothing selected, and its label
 * depends on whether everything is selected. The decline button and backdrop taps lead to
 * Model.Cancel and OnBackdropTapped.
 */
using SelvoLio.Views.Kiosk;
using SelvoLio.Views.KioskBlazor.Components.Primitives;
using SelvoLio.Views.KioskBlazor.Overlays;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;

namespace SelvoLio.Views.KioskBlazor.Components.Overlays;

public class KioskPrintChoiceOverlay : KioskOverlayComponentBase<KioskPrintChoiceModel>
{
    /// <summary>
    /// Shown in the checkbox span only for a selected row; the span stays empty otherwise.
    /// </summary>
    private const string CheckGlyph = "\uE5CA";

    /// <summary>
    /// The overrides come after the themed label style, so in CSS they win over any margin or
    /// alignment it sets.
    /// </summary>
    private string RowStyle => Theme.Label(Model.Config?.Message) + "margin:0;text-align:left;";

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "k-overlay");
        builder.AddAttribute(2, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, OnBackdropTapped));

        builder.OpenElement(3, "div");
        builder.AddAttribute(4, "class", "k-panel k-confirm k-print-choice");
        // Config may be null, and every access uses ?., so a missing config passes null through to
        // Frame and to the child components.
        builder.AddAttribute(5, "style", Frame(Model.Config?.Border));
        builder.AddEventStopPropagationAttribute(6, "onclick", true);

        builder.OpenComponent<KioskText>(7);
        builder.AddComponentParameter(8, "Config", Model.Config?.Title);
        builder.AddComponentParameter(9, "Text", Model.Config?.Title?.Text);
        builder.AddComponentParameter(10, "Class", "k-confirm-title");
        builder.AddComponentParameter(11, "Style", "min-height:0;");
        builder.CloseComponent();
        builder.AddMarkupContent(12, "\r\n        ");
        builder.OpenComponent<KioskText>(13);
        builder.AddComponentParameter(14, "Config", Model.Config?.Message);
        builder.AddComponentParameter(15, "Text", Model.Config?.Message?.Text);
        builder.AddComponentParameter(16, "Class", "k-confirm-message");
        builder.AddComponentParameter(17, "Style", "min-height:0;");
        builder.CloseComponent();

        // Order receipt row
        if (Model.HasOrder)
        {
            builder.OpenElement(18, "div");
            // The row highlight and the checkmark both follow Model.Order, so one toggle updates
            // both on the next render.
            builder.AddAttribute(19, "class", "k-print-choice-row " + (Model.Order ? "k-item-on" : null));
            builder.AddAttribute(20, "style", RowStyle);
            builder.AddAttribute(21, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, Model.ToggleOrder));
            builder.OpenElement(22, "span");
            builder.AddAttribute(23, "class", "k-checkbox");
            // A null content argument renders nothing, which leaves the box blank when the receipt
            // is not chosen.
            builder.AddContent(24, Model.Order ? CheckGlyph : null);
            builder.CloseElement();
            builder.AddMarkupContent(25, "\r\n                ");
            builder.OpenElement(26, "span");
            builder.AddContent(27, KioskTranslation.Get("PrintChoiceOrder"));
            builder.CloseElement();
            builder.CloseElement();
        }

        // Bank receipt row
        if (Model.HasBank)
        {
            builder.OpenElement(28, "div");
            builder.AddAttribute(29, "class", "k-print-choice-row " + (Model.Bank ? "k-item-on" : null));
            builder.AddAttribute(30, "style", RowStyle);
            builder.AddAttribute(31, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, Model.ToggleBank));
            builder.OpenElement(32, "span");
            builder.AddAttribute(33, "class", "k-checkbox");
            builder.AddContent(34, Model.Bank ? CheckGlyph : null);
            builder.CloseElement();
            builder.AddMarkupContent(35, "\r\n                ");
            builder.OpenElement(36, "span");
            builder.AddContent(37, KioskTranslation.Get("PrintChoiceBank"));
            builder.CloseElement();
            builder.CloseElement();
        }

        // Read once into a local, so the null check and the output use the same value; the
        // paragraph is omitted when it is null.
        var autoCloseText = Model.AutoCloseText;
        if (autoCloseText != null)
        {
            builder.OpenElement(38, "p");
            builder.AddAttribute(39, "class", "k-confirm-autoclose");
            builder.AddContent(40, autoCloseText);
            builder.CloseElement();
        }

        // Actions
        builder.OpenElement(41, "div");
        builder.AddAttribute(42, "class", "k-confirm-actions");
        builder.OpenComponent<KioskButton>(43);
        builder.AddComponentParameter(44, "Config", Model.Config?.PrimaryButton);
        builder.AddComponentParameter(45, "Class", "k-btn");
        // Blocks printing while the model reports that no receipt is selected.
        builder.AddComponentParameter(46, "Disabled", Model.IsNone);
        // With both receipts chosen the label key is PrintChoiceAll, otherwise PrintChoiceSome.
        builder.AddComponentParameter(47, "Text", KioskTranslation.Get(Model.IsAll ? "PrintChoiceAll" : "PrintChoiceSome"));
        builder.AddComponentParameter(48, "OnClick", EventCallback.Factory.Create(this, Model.Print));
        builder.CloseComponent();
        builder.AddMarkupContent(49, "\r\n            ");
        builder.OpenComponent<KioskButton>(50);
        // Without a secondary button config, the decline button borrows the primary button's look.
        builder.AddComponentParameter(51, "Config", Model.Config?.SecondaryButton ?? Model.Config?.PrimaryButton);
        builder.AddComponentParameter(52, "Class", "k-btn");
        builder.AddComponentParameter(53, "Text", KioskTranslation.Get("PrintChoiceNone"));
        builder.AddComponentParameter(54, "OnClick", EventCallback.Factory.Create(this, Model.Cancel));
        builder.CloseComponent();
        builder.CloseElement();

        builder.CloseElement();
        builder.CloseElement();
    }
}
