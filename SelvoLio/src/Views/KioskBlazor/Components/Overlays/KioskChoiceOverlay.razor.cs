/*
 * Renders a modal choice dialog from a KioskChoiceModel: a backdrop whose taps go to
 * OnBackdropTapped, and a panel with a title, a close button, a message and one button per entry
 * in Model.Items. The component only draws and forwards taps: the close button calls Model.Cancel
 * and each item button calls Model.Choose with its item. Styling comes from Model.Config through
 * null-conditional reads, so a null Config passes null to every part.
 */
namespace SelvoLio.Views.KioskBlazor.Components.Overlays;

using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using SelvoLio.Views.KioskBlazor.Overlays;
using SelvoLio.ViewModels;
using SelvoLio.Views.KioskBlazor.Components.Primitives;

/// <summary>Choice dialog.</summary>
public class KioskChoiceOverlay : KioskOverlayComponentBase<KioskChoiceModel>
{
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "k-overlay");
        builder.AddAttribute(2, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, OnBackdropTapped));

        builder.OpenElement(3, "div");
        builder.AddAttribute(4, "class", "k-panel k-confirm");
        builder.AddAttribute(5, "style", Frame(Model.Config?.Border));
        // Stops clicks inside the panel from bubbling to the backdrop div, so only taps outside
        // the panel reach OnBackdropTapped.
        builder.AddEventStopPropagationAttribute(6, "onclick", true);

        builder.OpenElement(7, "header");
        builder.AddAttribute(8, "class", "k-panel-head");
        builder.OpenComponent<KioskText>(9);
        builder.AddComponentParameter(10, "Config", Model.Config?.Title);
        builder.AddComponentParameter(11, "Text", Model.Title);
        builder.AddComponentParameter(12, "Class", "k-confirm-title");
        builder.CloseComponent();
        builder.AddMarkupContent(13, "\r\n            ");
        builder.OpenComponent<KioskIconButton>(14);
        builder.AddComponentParameter(15, "Config", CloseButton(null));
        builder.AddComponentParameter(16, "Fallback", "×");
        builder.AddComponentParameter(17, "Class", "k-close");
        builder.AddComponentParameter(18, "OnClick", EventCallback.Factory.Create(this, Model.Cancel));
        builder.CloseComponent();
        builder.CloseElement();
        builder.AddMarkupContent(19, "\r\n\r\n        ");

        builder.OpenComponent<KioskText>(20);
        builder.AddComponentParameter(21, "Config", Model.Config?.Message);
        builder.AddComponentParameter(22, "Text", Model.Message);
        builder.AddComponentParameter(23, "Class", "k-confirm-message");
        builder.CloseComponent();
        builder.AddMarkupContent(24, "\r\n\r\n        ");

        builder.OpenElement(25, "div");
        builder.AddAttribute(26, "class", "k-confirm-actions");
        // The loop reuses sequence numbers 27 to 31 for every item, so SetKey below lets Blazor
        // match buttons to items by identity rather than by position, and the keys must be
        // distinct among siblings.
        foreach (ChoiceItem item in Model.Items)
        {
            builder.OpenComponent<KioskButton>(27);
            builder.AddComponentParameter(28, "Config", Model.Config?.PrimaryButton);
            builder.AddComponentParameter(29, "Class", "k-btn");
            builder.AddComponentParameter(30, "Text", item.Name);
            // Each iteration's lambda captures its own item, so the third button always passes the
            // third item to Model.Choose.
            builder.AddComponentParameter(31, "OnClick", EventCallback.Factory.Create(this, () => Model.Choose(item)));
            builder.SetKey(item);
            builder.CloseComponent();
        }
        builder.CloseElement();

        builder.CloseElement();
        builder.CloseElement();
    }
}
