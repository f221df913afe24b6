/*
 * Builds, in code, the visual tree for one step badge in the product-set overlay: a tappable
 * bordered box showing the step's index, stacked above a view showing the step's name. Every
 * property is bound by path to the element's binding context, with sizes, margins, fonts and
 * alignment read from the nested KioskAppearanceConfig and colors given as strings that converters
 * turn into brushes and colors. FindConverter supplies those converters, looking in the view's own
 * resources before the application's.
 */
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Shapes;
using SelvoLio.Behaviors;
using SelvoLio.ViewModels;
namespace SelvoLio.Views;

partial class KioskSalesOrderDetailSetOverlayView
: global::Microsoft.Maui.Controls.ContentView {

    /// <summary>
    /// Each call returns a new, separate tree, and every binding resolves against whatever binding
    /// context the returned layout gets. That object must expose BackgroundColor, BorderColor,
    /// TextColor, Index, Name, SelectStepCommand and KioskAppearanceConfig for the bindings to
    /// resolve.
    /// </summary>
    private object LoadDataTemplate() {
        var stepBorder = new Border();
        var stepShape = new RoundRectangle();
        var stepTap = new TapGestureRecognizer();
        var stepIndexLabel = new Label();
        var stepNameView = new UITextView();
        var layout = new VerticalStackLayout();

        // Colors arrive as strings, so each color binding goes through a converter rather than
        // binding directly.
        stepBorder.SetBinding(VisualElement.BackgroundProperty,
            new Binding("BackgroundColor", converter: FindConverter("StringToBrushConverter")));
        stepBorder.SetBinding(VisualElement.HeightRequestProperty,
            new Binding("KioskAppearanceConfig.ProductSet.StepIndicator.Border.HeightOrDefault"));
        stepBorder.SetBinding(View.MarginProperty,
            new Binding("KioskAppearanceConfig.ProductSet.StepIndicator.Border.Margin", converter: FindConverter("StringToThicknessConverter")));
        stepBorder.SetBinding(Border.StrokeProperty,
            new Binding("BorderColor", converter: FindConverter("StringToColorConverter")));
        stepBorder.SetBinding(Border.StrokeThicknessProperty,
            new Binding("KioskAppearanceConfig.ProductSet.StepIndicator.Border.BorderWidthOrDefault"));
        stepBorder.SetBinding(VisualElement.WidthRequestProperty,
            new Binding("KioskAppearanceConfig.ProductSet.StepIndicator.Border.WidthOrDefault"));

        // The corner radius is bound on the shape, which takes effect only because the shape
        // becomes the border's StrokeShape next.
        stepShape.SetBinding(RoundRectangle.CornerRadiusProperty,
            new Binding("KioskAppearanceConfig.ProductSet.StepIndicator.Border.CornerRadius", converter: FindConverter("StringToCornerRadiusConverter")));
        stepBorder.StrokeShape = stepShape;

        stepBorder.Behaviors.Add(new PressTouchBehavior());

        stepTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("SelectStepCommand"));
        // The "." path passes the bound step object itself as the parameter, so the command can
        // tell which step was tapped.
        stepTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));
        stepTap.NumberOfTapsRequired = 1;
        stepBorder.GestureRecognizers.Add(stepTap);

        stepIndexLabel.SetBinding(Label.FontAttributesProperty,
            new Binding("KioskAppearanceConfig.ProductSet.StepIndicator.Text.FontAttributes", converter: FindConverter("FontAttributesConverter")));
        stepIndexLabel.SetBinding(Label.FontSizeProperty,
            new Binding("KioskAppearanceConfig.ProductSet.StepIndicator.Text.FontSizeOrDefault"));
        stepIndexLabel.SetBinding(View.MarginProperty,
            new Binding("KioskAppearanceConfig.ProductSet.StepIndicator.Text.Margin", converter: FindConverter("StringToThicknessConverter")));
        stepIndexLabel.HorizontalOptions = LayoutOptions.Fill;
        stepIndexLabel.SetBinding(Label.HorizontalTextAlignmentProperty,
            new Binding("KioskAppearanceConfig.ProductSet.StepIndicator.Text.HorizontalAlignmentOrDefault", converter: FindConverter("EHorizontalAlignmentToTextAlignmentConverter")));
        stepIndexLabel.SetBinding(Label.TextProperty, new Binding("Index"));
        stepIndexLabel.SetBinding(Label.TextColorProperty,
            new Binding("TextColor", converter: FindConverter("StringToColorConverter")));
        stepIndexLabel.VerticalOptions = LayoutOptions.Fill;
        stepIndexLabel.SetBinding(Label.VerticalTextAlignmentProperty,
            new Binding("KioskAppearanceConfig.ProductSet.StepIndicator.Text.VerticalAlignmentOrDefault", converter: FindConverter("EVerticalAlignmentToTextAlignmentConverter")));

        // A Border holds a single child, so the index label is its whole content.
        stepBorder.Content = stepIndexLabel;
        layout.Children.Add(stepBorder);

        stepNameView.HorizontalOptions = LayoutOptions.Center;
        stepNameView.SetBinding(UITextView.TextProperty, new Binding("Name"));
        // The name view gets its styling from one config object instead of separate per-property
        // bindings like the label above.
        stepNameView.SetBinding(UITextView.TextConfigProperty, new Binding("KioskAppearanceConfig.ProductSet.StepIndicatorLabel"));
        stepNameView.VerticalOptions = LayoutOptions.Center;
        layout.Children.Add(stepNameView);

        return layout;
    }

    private IValueConverter FindConverter(string key) {
        // Checking local resources first lets the view override an application-wide converter
        // under the same key.
        if (Resources.TryGetValue(key, out var value))
            return (IValueConverter)value;
        // The cast throws if the resource stored under the key is not an IValueConverter.
        return (IValueConverter)Application.Current.Resources[key];
    }
}
