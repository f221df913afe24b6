/*
 * Renders a multi-select dialog from a KioskSelectionModel: a header with a title and close
 * button, an optional message, a select-all row with a selected/total counter, a list of
 * toggleable choices with optional images and details, and a validate button. The component holds
 * no selection state. On each render it reads IsSelected, IsAllSelected and SelectedCount from the
 * model and routes every tap to the model through Toggle, ToggleAll, Valid or Cancel. Because the
 * callbacks target this component, it re-renders after each handler, keeping the checkboxes in
 * step with the model. Labels come from KioskTranslation by key.
 */
namespace SelvoLio.Views.KioskBlazor.Components.Overlays;

using Brimera.Objects;
using SelvoLio.ViewModels;
using SelvoLio.Views.Kiosk;
using SelvoLio.Views.KioskBlazor.Components.Primitives;
using SelvoLio.Views.KioskBlazor.Overlays;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;

/// <summary>Multi-select dialog with images and synchronized checkboxes.</summary>
public class KioskSelectionOverlay : KioskOverlayComponentBase<KioskSelectionModel>
{
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "k-overlay");
        builder.AddAttribute(2, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, OnBackdropTapped));

        builder.OpenElement(3, "div");
        builder.AddAttribute(4, "class", "k-panel k-selection");
        builder.AddAttribute(5, "style", SurfaceFrame(null));
        // Keeps taps inside the panel from reaching the backdrop handler on the outer div.
        builder.AddEventStopPropagationAttribute(6, "onclick", true);

        builder.OpenElement(7, "header");
        builder.AddAttribute(8, "class", "k-selection-head");
        builder.OpenElement(9, "span");
        builder.AddAttribute(10, "class", "k-selection-title");
        builder.AddContent(11, Model.Title);
        builder.CloseElement();
        builder.AddMarkupContent(12, "\r\n            ");
        builder.OpenComponent<KioskIconButton>(13);
        builder.AddComponentParameter(14, "Config", CloseButton(null));
        builder.AddComponentParameter(15, "Fallback", "×");
        builder.AddComponentParameter(16, "Class", "k-selection-close");
        builder.AddComponentParameter(17, "OnClick", EventCallback.Factory.Create(this, Model.Cancel));
        builder.CloseComponent();
        builder.CloseElement();

        // The message paragraph is drawn only for a non-null, non-empty Message. Its block keeps
        // fixed sequence numbers 18 to 20, so Blazor can diff it whether it is present or absent.
        if (!string.IsNullOrEmpty(Model.Message))
        {
            builder.OpenElement(18, "p");
            builder.AddAttribute(19, "class", "k-selection-message");
            builder.AddContent(20, Model.Message);
            builder.CloseElement();
        }

        builder.OpenElement(21, "button");
        // When not all choices are selected, the null concatenates as empty, leaving just
        // "k-selection-all ". When all are selected, the k-item-on class is added to mark the row.
        builder.AddAttribute(22, "class", "k-selection-all " + (Model.IsAllSelected ? "k-item-on" : null));
        builder.AddAttribute(23, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, Model.ToggleAll));
        builder.OpenElement(24, "span");
        builder.AddAttribute(25, "class", "k-checkbox");
        builder.AddContent(26, Model.IsAllSelected ? "" : null);
        builder.CloseElement();
        builder.AddMarkupContent(27, "\r\n            ");
        builder.OpenElement(28, "span");
        builder.AddAttribute(29, "class", "k-selection-all-label");
        builder.AddContent(30, KioskTranslation.Get("SelectAllLabel"));
        builder.CloseElement();
        builder.AddMarkupContent(31, "\r\n            ");
        builder.OpenElement(32, "span");
        builder.AddAttribute(33, "class", "k-selection-count");
        // Shows the count as selected over total, so 2 of 5 choices selected renders "2 / 5".
        builder.AddContent(34, Model.SelectedCount);
        builder.AddContent(35, " / ");
        builder.AddContent(36, Model.Choices.Count);
        builder.CloseElement();
        builder.CloseElement();
        builder.AddMarkupContent(37, "\r\n\r\n        ");

        builder.OpenElement(38, "ul");
        builder.AddAttribute(39, "class", "k-selection-list");
        foreach (KioskSelectionChoice choice in Model.Choices)
        {
            builder.OpenElement(40, "li");
            builder.AddAttribute(41, "class", "k-selection-item " + (choice.IsSelected ? "k-item-on" : null));
            // Each lambda captures its own choice, so tapping a row toggles exactly that choice in
            // the model.
            builder.AddAttribute(42, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => Model.Toggle(choice)));
            // Rows are keyed by choice.Tag, so Blazor tracks each row by its tag rather than its
            // position, and Tag values must be distinct among siblings.
            builder.SetKey(choice.Tag);

            builder.OpenElement(43, "span");
            builder.AddAttribute(44, "class", "k-checkbox");
            builder.AddContent(45, choice.IsSelected ? "" : null);
            builder.CloseElement();

            // The pattern match draws an image only when ImageUrl is a non-null string. Lazy
            // loading and async decoding defer image work in long lists, and the alt attribute is
            // added without a value next to the name text.
            if (choice.ImageUrl is string imageUrl)
            {
                builder.OpenElement(46, "img");
                builder.AddAttribute(47, "src", imageUrl);
                builder.AddAttribute(48, "loading", "lazy");
                builder.AddAttribute(49, "decoding", "async");
                builder.AddAttribute(50, "alt");
                builder.CloseElement();
            }

            builder.OpenElement(51, "div");
            builder.AddAttribute(52, "class", "k-selection-text");
            builder.OpenElement(53, "span");
            builder.AddAttribute(54, "class", "k-selection-name");
            builder.AddContent(55, choice.Name);
            builder.CloseElement();
            // Detail is optional, and a null or empty Detail leaves only the name span.
            if (!string.IsNullOrEmpty(choice.Detail))
            {
                builder.OpenElement(56, "span");
                builder.AddAttribute(57, "class", "k-selection-detail");
                builder.AddContent(58, choice.Detail);
                builder.CloseElement();
            }
            builder.CloseElement();

            builder.CloseElement();
        }
        builder.CloseElement();
        builder.AddMarkupContent(59, "\r\n\r\n        ");

        builder.OpenElement(60, "footer");
        builder.AddAttribute(61, "class", "k-confirm-actions");
        builder.OpenComponent<KioskButton>(62);
        builder.AddComponentParameter(63, "Class", "k-btn k-btn-primary");
        builder.AddComponentParameter(64, "Text", KioskTranslation.Get("ValidLabel"));
        // Confirmation goes through Model.Valid, separate from the Cancel path of the close
        // button.
        builder.AddComponentParameter(65, "OnClick", EventCallback.Factory.Create(this, Model.Valid));
        builder.CloseComponent();
        builder.CloseElement();

        builder.CloseElement();
        builder.CloseElement();
    }
}
