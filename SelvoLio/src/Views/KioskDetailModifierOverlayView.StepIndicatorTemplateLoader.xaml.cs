/*
 * Builds, in code, the visual tree for one entry of the product-modifier step indicator: a
 * tappable bordered box showing the step number, with a page-name text view stacked below it.
 * Nearly every property is bound to paths on the inherited binding context, so the look comes from
 * the KioskAppearanceConfig there and the content comes from the item's own values. Converters are
 * found by resource key through GetConverter. It searches parentValues in order and then the
 * application resources, so converters on those elements take precedence when parentValues is set
 * before LoadDataTemplate runs.
 */
using SelvoLio.Behaviors;
using SelvoLio.ViewModels;
using Microsoft.Maui.Controls.Shapes;

namespace SelvoLio.Views
{
    public partial class KioskDetailModifierOverlayView : ContentView
    {
        private sealed partial class StepIndicatorTemplate
        {
            // The elements whose resources are searched before the application's.
            internal object[] parentValues;

            /// <summary>
            /// Creates a new, independent tree on each call and sets no BindingContext. Every
            /// binding therefore resolves against the inherited context, which must expose both the
            /// per-step values (Index, colors, TranslatedPageName, SelectProductModifierCommand)
            /// and KioskAppearanceConfig.
            /// </summary>
            internal object LoadDataTemplate()
            {
                var indexLabel = new Label();
                // A null converter from GetConverter leaves this binding without conversion, so
                // the raw config value is applied to the property as is.
                indexLabel.SetBinding(Label.FontAttributesProperty, new Binding("KioskAppearanceConfig.ProductModifier.StepIndicator.Text.FontAttributes", converter: GetConverter("FontAttributesConverter")));
                indexLabel.SetBinding(Label.FontSizeProperty, new Binding("KioskAppearanceConfig.ProductModifier.StepIndicator.Text.FontSizeOrDefault"));
                indexLabel.SetBinding(View.MarginProperty, new Binding("KioskAppearanceConfig.ProductModifier.StepIndicator.Text.Margin", converter: GetConverter("StringToThicknessConverter")));
                indexLabel.HorizontalOptions = LayoutOptions.Fill;
                indexLabel.SetBinding(Label.HorizontalTextAlignmentProperty, new Binding("KioskAppearanceConfig.ProductModifier.StepIndicator.Text.HorizontalAlignmentOrDefault", converter: GetConverter("EHorizontalAlignmentToTextAlignmentConverter")));
                indexLabel.SetBinding(Label.TextProperty, new Binding("Index", converter: GetConverter("Index1Converter")));
                indexLabel.SetBinding(Label.TextColorProperty, new Binding("TextColor", converter: GetConverter("StringToColorConverter")));
                indexLabel.VerticalOptions = LayoutOptions.Fill;
                indexLabel.SetBinding(Label.VerticalTextAlignmentProperty, new Binding("KioskAppearanceConfig.ProductModifier.StepIndicator.Text.VerticalAlignmentOrDefault", converter: GetConverter("EVerticalAlignmentToTextAlignmentConverter")));

                var shape = new RoundRectangle();
                shape.SetBinding(RoundRectangle.CornerRadiusProperty, new Binding("KioskAppearanceConfig.ProductModifier.StepIndicator.Border.CornerRadius", converter: GetConverter("StringToCornerRadiusConverter")));

                var tapGesture = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
                tapGesture.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("SelectProductModifierCommand"));
                // Binding "." passes the whole binding context, the step item itself, as the
                // command parameter, so the command learns which step was tapped.
                tapGesture.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));

                var indicatorBorder = new Border();
                indicatorBorder.SetBinding(VisualElement.BackgroundProperty, new Binding("BackgroundColor", converter: GetConverter("StringToBrushConverter")));
                indicatorBorder.SetBinding(VisualElement.HeightRequestProperty, new Binding("KioskAppearanceConfig.ProductModifier.StepIndicator.Border.HeightOrDefault"));
                indicatorBorder.SetBinding(View.MarginProperty, new Binding("KioskAppearanceConfig.ProductModifier.StepIndicator.Border.Margin", converter: GetConverter("StringToThicknessConverter")));
                indicatorBorder.SetBinding(Border.StrokeProperty, new Binding("BorderColor", converter: GetConverter("StringToColorConverter")));
                indicatorBorder.SetBinding(Border.StrokeThicknessProperty, new Binding("KioskAppearanceConfig.ProductModifier.StepIndicator.Border.BorderWidthOrDefault"));
                indicatorBorder.SetBinding(VisualElement.WidthRequestProperty, new Binding("KioskAppearanceConfig.ProductModifier.StepIndicator.Border.WidthOrDefault"));
                // The border is drawn with this rounded rectangle, so the bound CornerRadius
                // shapes both its outline and its background.
                indicatorBorder.StrokeShape = shape;
                indicatorBorder.Behaviors.Add(new PressTouchBehavior());
                indicatorBorder.GestureRecognizers.Add(tapGesture);
                // The number label is the border's only content, so the border's Width and Height
                // requests bound above also size the label's area.
                indicatorBorder.Content = indexLabel;

                var pageNameView = new UITextView
                {
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center
                };
                pageNameView.SetBinding(UITextView.TextProperty, new Binding("TranslatedPageName"));
                pageNameView.SetBinding(UITextView.TextConfigProperty, new Binding("KioskAppearanceConfig.ProductModifier.StepIndicatorLabel"));

                var layout = new VerticalStackLayout();
                // The order of insertion sets the layout: the indicator box goes above the page
                // name.
                layout.Children.Add(indicatorBorder);
                layout.Children.Add(pageNameView);
                return layout;
            }

            /// <summary>
            /// Returns the value from the first source that holds the key. A value found there that
            /// is not an IValueConverter yields null and stops the search. For example, if the
            /// first parent holds a non-converter value under "StringToColorConverter", the
            /// application's converter of that name is never reached.
            /// </summary>
            private IValueConverter GetConverter(string key)
            {
                if (parentValues != null)
                {
                    // Entries that are not VisualElements are skipped, and the array order sets
                    // the priority.
                    foreach (object parent in parentValues)
                    {
                        if (parent is VisualElement element && element.Resources.TryGetValue(key, out object value))
                            return value as IValueConverter;
                    }
                }

                // When there is no current Application, or the key is missing everywhere, the
                // method falls through and returns null.
                if (Application.Current != null && Application.Current.Resources.TryGetValue(key, out object appValue))
                    return appValue as IValueConverter;

                return null;
            }
        }
    }
}
