/*
 * Builds Button styles in code, each method creating a fresh Style, adding setters and returning
 * it as object. Font sizes and the keyboard base style come from LookupResource, which checks
 * __root before the running application's resources and throws if neither holds the key. Every
 * referenced key must therefore already be defined when a builder runs. The keyboard key style
 * binds its colours to ColorPalette on the button's binding context.
 */
#pragma warning disable

namespace SelvoLio.Resources.Styles
{
    using global::Microsoft.Maui;
    using global::Microsoft.Maui.Controls;
    using global::Microsoft.Maui.Controls.Xaml;

    public partial class StylesDictionary
    {
        private sealed partial class StyleBuilder
        {
            // Button style using the medium font size
            internal object CreateMediumButtonStyle()
            {
                var style = new Style(typeof(Button));
                // The font size is read once, when the style is built, so later changes to the
                // resource do not reach styles already created.
                style.Setters.Add(new Setter { Property = Button.FontSizeProperty, Value = LookupResource("FontSizeMedium") });
                return style;
            }

            // Button style using the large font size
            internal object CreateLargeButtonStyle()
            {
                var style = new Style(typeof(Button));
                style.Setters.Add(new Setter { Property = Button.FontSizeProperty, Value = LookupResource("FontSizeLarge") });
                // Compared with the medium style, this adds a radius of 8 and a margin of 2 on
                // every side.
                style.Setters.Add(new Setter { Property = Button.CornerRadiusProperty, Value = 8 });
                style.Setters.Add(new Setter { Property = View.MarginProperty, Value = new Thickness(2d) });
                return style;
            }

            // Button style using the title font size
            internal object CreateTitleButtonStyle()
            {
                var style = new Style(typeof(Button));
                style.Setters.Add(new Setter { Property = Button.FontSizeProperty, Value = LookupResource("FontSizeTitle") });
                style.Setters.Add(new Setter { Property = Button.CornerRadiusProperty, Value = 8 });
                // Zero padding lets the title-size text use the whole button area.
                style.Setters.Add(new Setter { Property = Button.PaddingProperty, Value = new Thickness(0d) });
                style.Setters.Add(new Setter { Property = View.MarginProperty, Value = new Thickness(2d) });
                return style;
            }

            // Compact button style using the medium font size
            internal object CreateCompactMediumButtonStyle()
            {
                var style = new Style(typeof(Button));
                style.Setters.Add(new Setter { Property = Button.FontSizeProperty, Value = LookupResource("FontSizeMedium") });
                style.Setters.Add(new Setter { Property = Button.CornerRadiusProperty, Value = 8 });
                style.Setters.Add(new Setter { Property = View.MarginProperty, Value = new Thickness(1d) });
                style.Setters.Add(new Setter { Property = Button.PaddingProperty, Value = new Thickness(0d) });
                // With a margin of 1 above and below, each button occupies 42 units of height in
                // layout.
                style.Setters.Add(new Setter { Property = VisualElement.HeightRequestProperty, Value = 40d });
                return style;
            }

            // Style based on KeyboardButtonStyle with palette colours
            internal object CreateKeyboardKeyStyle()
            {
                var style = new Style(typeof(Button));
                // The cast throws if the key holds something other than a Style. Setters below win
                // over base-style setters for the same property.
                style.BasedOn = (Style)LookupResource("KeyboardButtonStyle");
                style.Setters.Add(new Setter
                {
                    Property = VisualElement.BackgroundColorProperty,
                    Value = new Binding("ColorPalette.Surface", BindingMode.OneTime)
                });
                style.Setters.Add(new Setter
                {
                    Property = Button.TextColorProperty,
                    Value = new Binding("ColorPalette.OnSurface", BindingMode.OneTime)
                });
                style.Setters.Add(new Setter { Property = VisualElement.HeightRequestProperty, Value = 44d });
                return style;
            }

            private object LookupResource(string key)
            {
                // Keys in __root shadow keys with the same name in the application resources.
                if (__root != null && __root.TryGetValue(key, out var value))
                    return value;
                if (Application.Current != null && Application.Current.Resources.TryGetValue(key, out value))
                    return value;
                throw new XamlParseException($"StaticResource not found for key {key}");
            }
        }
    }
}
