/*
 * Builds the item template for a row of step indicators in the kiosk's product adjective overlay,
 * where each item is drawn as a bordered, tappable numbered box with a category caption below it.
 * Every binding in the template resolves against the item's own binding context. Size, shape and
 * text styling come from that item's KioskAppearanceConfig, and colours and the number come from
 * the item's own properties. Converters are looked up by key through FindConverter when the
 * template is instantiated.
 */
using Brimera.Objects.UIConfig;
using SelvoLio.Services;
using SelvoLio.ViewModels;
using Camera.MAUI;
using CommunityToolkit.Maui.Converters;
using CommunityToolkit.Maui.Views;
using Microsoft.Maui.Controls.Shapes;
using Microsoft.Maui.Dispatching;

namespace SelvoLio.Views
{
    public partial class KioskDetailAdjectiveOverlayView : ContentView
    {
        /// <summary>
        /// Maps kiosk colour term keys to MAUI colour constants, and each key can appear only once.
        /// </summary>
        private Dictionary<string, Color> colorTranslateVariable = new Dictionary<string, Color>
    {
            { KioskTerms.WHITE, Colors.White},
            { KioskTerms.RED, Colors.Red }
        };

        /// <summary>
        /// The factory lambda runs once per realized item, so each step gets its own border, shape,
        /// gesture and labels rather than sharing instances.
        /// </summary>
        private DataTemplate CreateAdjectiveStepTemplate()
        {
            return new DataTemplate(() =>
            {
                var stepLayout = new VerticalStackLayout { Spacing = 4d };

                var stepBorder = new Border();
                // The background is bound as a string and converted to a brush, since
                // BackgroundProperty takes a Brush rather than a Color.
                stepBorder.SetBinding(VisualElement.BackgroundProperty,
                    new Binding("BackgroundColor", converter: FindConverter("StringToBrushConverter")));
                stepBorder.SetBinding(VisualElement.HeightRequestProperty,
                    new Binding("KioskAppearanceConfig.ProductAdjective.StepIndicator.Border.HeightOrDefault"));
                stepBorder.SetBinding(View.MarginProperty,
                    new Binding("KioskAppearanceConfig.ProductAdjective.StepIndicator.Border.Margin", converter: FindConverter("StringToThicknessConverter")));
                stepBorder.SetBinding(Border.StrokeProperty,
                    new Binding("BorderColor", converter: FindConverter("StringToColorConverter")));
                stepBorder.SetBinding(Border.StrokeThicknessProperty,
                    new Binding("KioskAppearanceConfig.ProductAdjective.StepIndicator.Border.BorderWidthOrDefault"));
                stepBorder.SetBinding(VisualElement.WidthRequestProperty,
                    new Binding("KioskAppearanceConfig.ProductAdjective.StepIndicator.Border.WidthOrDefault"));

                // Corner radius lives on the stroke shape and not on the border, so the rounded
                // outline needs its own RoundRectangle bound to the config.
                var stepShape = new RoundRectangle();
                stepShape.SetBinding(RoundRectangle.CornerRadiusProperty,
                    new Binding("KioskAppearanceConfig.ProductAdjective.StepIndicator.Border.CornerRadius", converter: FindConverter("StringToCornerRadiusConverter")));
                stepBorder.StrokeShape = stepShape;

                // The tap is attached to the border, so only the numbered box is tappable and the
                // caption below it is not.
                var stepTap = new TapGestureRecognizer();
                stepTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("SelectCommand"));
                // The "." path passes the whole bound item as the command parameter, so
                // SelectCommand learns which step was tapped.
                stepTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));
                stepTap.NumberOfTapsRequired = 1;
                stepBorder.GestureRecognizers.Add(stepTap);

                var stepLabel = new Label();
                stepLabel.SetBinding(Label.FontAttributesProperty,
                    new Binding("KioskAppearanceConfig.ProductAdjective.StepIndicator.Text.FontAttributes", converter: FindConverter("FontAttributesConverter")));
                stepLabel.SetBinding(Label.FontSizeProperty,
                    new Binding("KioskAppearanceConfig.ProductAdjective.StepIndicator.Text.FontSizeOrDefault"));
                stepLabel.SetBinding(View.MarginProperty,
                    new Binding("KioskAppearanceConfig.ProductAdjective.StepIndicator.Text.Margin", converter: FindConverter("StringToThicknessConverter")));
                // The label fills the border on both axes, so the bound text alignments position
                // the number relative to the whole box.
                stepLabel.HorizontalOptions = LayoutOptions.Fill;
                stepLabel.SetBinding(Label.HorizontalTextAlignmentProperty,
                    new Binding("KioskAppearanceConfig.ProductAdjective.StepIndicator.Text.HorizontalAlignmentOrDefault", converter: FindConverter("EHorizontalAlignmentToTextAlignmentConverter")));
                // The displayed number is derived from the item's Index through the converter, not
                // shown directly.
                stepLabel.SetBinding(Label.TextProperty,
                    new Binding("Index", converter: FindConverter("Index1Converter")));
                stepLabel.SetBinding(Label.TextColorProperty,
                    new Binding("TextColor", converter: FindConverter("StringToColorConverter")));
                stepLabel.VerticalOptions = LayoutOptions.Fill;
                stepLabel.SetBinding(Label.VerticalTextAlignmentProperty,
                    new Binding("KioskAppearanceConfig.ProductAdjective.StepIndicator.Text.VerticalAlignmentOrDefault", converter: FindConverter("EVerticalAlignmentToTextAlignmentConverter")));

                stepBorder.Content = stepLabel;
                stepLayout.Children.Add(stepBorder);

                // The caption is centred under the box, and its styling comes from the
                // StepIndicatorLabel config rather than from the box's text settings.
                var categoryText = new UITextView
                {
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center
                };
                categoryText.SetBinding(UITextView.TextProperty, new Binding("DisplayCategoryName"));
                categoryText.SetBinding(UITextView.TextConfigProperty,
                    new Binding("KioskAppearanceConfig.ProductAdjective.StepIndicatorLabel"));
                stepLayout.Children.Add(categoryText);

                return stepLayout;
            });
        }
    }
}
