/*
 * Builds the visual for each adjective item: a tappable bordered box whose background, height,
 * margin, stroke, corner radius, tap command and text come from bindings on each item.
 * String-valued item properties are turned into colors, thicknesses and corner radii by converters
 * that FindConverter looks up, checking this view's resources first and then the application's.
 */
#nullable disable
using SelvoLio.ViewModels;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Shapes;

namespace SelvoLio.Views;

public partial class KioskDetailAdjectiveOverlayView : ContentView
{
    private DataTemplate CreateAdjectiveItemTemplate()
    {
        // The factory runs once per realized item, so each item gets its own border, shape,
        // gesture recognizer and text view.
        return new DataTemplate(() =>
        {
            var border = new Border
            {
                HorizontalOptions = LayoutOptions.Fill
            };

            border.SetBinding(VisualElement.BackgroundColorProperty,
                new Binding(nameof(KioskAdjectiveItemModel.BackgroundColor), BindingMode.Default, FindConverter("StringToColorConverter")));
            border.SetBinding(VisualElement.HeightRequestProperty,
                new Binding(nameof(KioskAdjectiveItemModel.ItemHeightRequest)));
            border.SetBinding(View.MarginProperty,
                new Binding(nameof(KioskAdjectiveItemModel.Margin), BindingMode.Default, FindConverter("StringToThicknessConverter")));
            border.SetBinding(Border.StrokeProperty,
                new Binding(nameof(KioskAdjectiveItemModel.BorderColor), BindingMode.Default, FindConverter("StringToColorConverter")));
            border.SetBinding(Border.StrokeThicknessProperty,
                new Binding(nameof(KioskAdjectiveItemModel.BorderWidth)));

            var shape = new RoundRectangle();
            // The corner radius is bound on the RoundRectangle used as the stroke shape, not on
            // the border itself.
            shape.SetBinding(RoundRectangle.CornerRadiusProperty,
                new Binding(nameof(KioskAdjectiveItemModel.CornerRadius), BindingMode.Default, FindConverter("StringToCornerRadiusConverter")));
            border.StrokeShape = shape;

            var tap = new TapGestureRecognizer
            {
                NumberOfTapsRequired = 1
            };
            tap.SetBinding(TapGestureRecognizer.CommandProperty,
                new Binding(nameof(KioskAdjectiveItemModel.SelectCommand)));
            border.GestureRecognizers.Add(tap);

            var textView = new UITextView
            {
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center
            };
            textView.SetBinding(UITextView.TextProperty,
                new Binding(nameof(KioskAdjectiveItemModel.DisplayName)));
            textView.SetBinding(UITextView.TextConfigProperty,
                new Binding("KioskAppearanceConfig.ProductAdjective.ProductItemButton.Text"));

            border.Content = textView;
            return border;
        });
    }

    private IValueConverter FindConverter(string key)
    {
        // A local entry under the key wins even when it is not a converter: the "as" cast then
        // yields null instead of falling back to application resources.
        if (Resources != null && Resources.TryGetValue(key, out var local))
        {
            return local as IValueConverter;
        }

        if (Application.Current?.Resources != null && Application.Current.Resources.TryGetValue(key, out var shared))
        {
            return shared as IValueConverter;
        }

        // With null, the bindings above apply no conversion.
        return null;
    }
}
