/*
 * Attaches string-path bindings to a popup's message label, detail label and OK button, returning
 * each control so construction code can chain it. The paths name members under PopupConfig plus
 * HasDetail and OkCommand, resolved against each control's BindingContext; a mistyped path does
 * not throw, and the property simply keeps its default.
 */
using SelvoLio.ViewModels;
using CommunityToolkit.Maui.Markup;
using Microsoft.Maui.Controls.Shapes;

namespace SelvoLio.Views;

public partial class KioskMessagePopupOverlayView : ContentView
{
    public KioskMessagePopupOverlayViewModel ViewModel { get; }

    /// <summary>
    /// Binds only size and text alignment from PopupConfig.Message, leaving the label's other
    /// properties as set elsewhere.
    /// </summary>
    private static Label BindMessageLabel(Label message)
    {
        return message
            .Bind(VisualElement.HeightRequestProperty, "PopupConfig.Message.HeightOrDefault")
            .Bind(VisualElement.WidthRequestProperty, "PopupConfig.Message.WidthOrDefault")
            .Bind(Label.HorizontalTextAlignmentProperty, "PopupConfig.Message.HorizontalTextAlignment")
            .Bind(Label.VerticalTextAlignmentProperty, "PopupConfig.Message.VerticalTextAlignment");
    }

    /// <summary>
    /// The IsVisible binding to HasDetail hides the whole detail label when it is false, whatever
    /// the styled Detail values are.
    /// </summary>
    private static Label BindDetailLabel(Label detail)
    {
        return detail
            .Bind(Label.TextProperty, "PopupConfig.Detail.Text")
            .Bind(Label.FontSizeProperty, "PopupConfig.Detail.FontSizeOrDefault")
            .Bind(Label.FontAttributesProperty, "PopupConfig.Detail.FontAttributes")
            .Bind(Label.TextColorProperty, "PopupConfig.Detail.ForeColor")
            .Bind(Label.TextDecorationsProperty, "PopupConfig.Detail.TextDecorations")
            .Bind(VisualElement.BackgroundColorProperty, "PopupConfig.Detail.BackColor")
            .Bind(VisualElement.HeightRequestProperty, "PopupConfig.Detail.HeightOrDefault")
            .Bind(VisualElement.WidthRequestProperty, "PopupConfig.Detail.WidthOrDefault")
            .Bind(View.HorizontalOptionsProperty, "PopupConfig.Detail.HorizontalAlignmentOrDefault")
            .Bind(View.VerticalOptionsProperty, "PopupConfig.Detail.VerticalAlignmentOrDefault")
            .Bind(VisualElement.IsVisibleProperty, "HasDetail");
    }

    /// <summary>
    /// The background comes from the popup-level PopupConfig.BackColor, while the text comes from a
    /// nested Text object under OkButton, hence the Text.Text path.
    /// </summary>
    private static Button BindOkButton(Button okButton)
    {
        return okButton
            .Bind(VisualElement.BackgroundColorProperty, "PopupConfig.BackColor")
            .Bind(Button.TextProperty, "PopupConfig.OkButton.Text.Text")
            .Bind(Button.CommandProperty, "OkCommand")
            .Bind(Button.FontSizeProperty, "PopupConfig.OkButton.Text.FontSizeOrDefault");
    }
}
