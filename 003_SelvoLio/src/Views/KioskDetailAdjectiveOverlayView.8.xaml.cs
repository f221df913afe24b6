using SelvoLio.ViewModels;
using Brimera.Objects.UIConfig;
using CommunityToolkit.Maui;
using Microsoft.Maui.Controls;
using System.ComponentModel;
using Application = Microsoft.Maui.Controls.Application;

namespace SelvoLio.Views;

public partial class KioskDetailAdjectiveOverlayView : ContentView
{
    /// <summary>
    /// Attached property that lets each tile label carry its text styling from the appearance
    /// settings. The default is null, so a label gets no styling value until the binding resolves.
    /// </summary>
    public static readonly BindableProperty ItemTextConfigProperty =
        BindableProperty.CreateAttached("ItemTextConfig", typeof(UITextConfig), typeof(KioskDetailAdjectiveOverlayView), null);

    public static UITextConfig GetItemTextConfig(BindableObject view) => (UITextConfig)view.GetValue(ItemTextConfigProperty);

    public static void SetItemTextConfig(BindableObject view, UITextConfig value) => view.SetValue(ItemTextConfigProperty, value);

    static DataTemplate CreateAdjectiveItemTemplate() => new DataTemplate(() =>
    {
        var label = new Label();
        label.SetBinding(Label.TextProperty, nameof(KioskAdjectiveItemModel.DisplayName));
        // This path is resolved against the label's binding context, which is the item in the
        // template. The item must therefore expose KioskAppearanceConfig; otherwise the binding
        // fails quietly and the value stays null.
        label.SetBinding(ItemTextConfigProperty, "KioskAppearanceConfig.ProductAdjective.ProductItemButton.Text");

        var tap = new TapGestureRecognizer();
        // The tap goes on the border rather than the label, so the whole tile, including its
        // padding, is tappable.
        tap.SetBinding(TapGestureRecognizer.CommandProperty, nameof(KioskAdjectiveItemModel.SelectCommand));

        var border = new Border { Content = label };
        border.SetBinding(VisualElement.BackgroundColorProperty, nameof(KioskAdjectiveItemModel.BackgroundColor));
        border.SetBinding(VisualElement.HeightRequestProperty, nameof(KioskAdjectiveItemModel.ItemHeightRequest));
        border.SetBinding(View.MarginProperty, nameof(KioskAdjectiveItemModel.Margin));
        border.SetBinding(Border.StrokeProperty, nameof(KioskAdjectiveItemModel.BorderColor));
        border.SetBinding(Border.StrokeThicknessProperty, nameof(KioskAdjectiveItemModel.BorderWidth));
        // Binds the stroke shape from a property named CornerRadius. The value arriving through
        // this binding must be usable as a StrokeShape.
        border.SetBinding(Border.StrokeShapeProperty, nameof(KioskAdjectiveItemModel.CornerRadius));
        border.GestureRecognizers.Add(tap);

        return border;
    });
}
