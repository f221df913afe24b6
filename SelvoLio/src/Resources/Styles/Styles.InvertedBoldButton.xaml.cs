/*
 * Builds a Button style with bold text, 12-unit corners, no border, a height that depends on
 * device idiom, and a background and text colour pair for each app theme. Font size and colours
 * are looked up by key when the style is built: first in `__root`, then in the application's
 * resources.
 */
using System.Collections.Generic;
using Microsoft.Maui.Controls;

namespace SelvoLio.Resources.Styles
{
    public partial class StylesDictionary : ResourceDictionary
    {
        private sealed partial class StyleBuilder
        {
            internal object CreateInvertedBoldButtonStyle()
            {
                object Resource(string key)
                {
                    // `__root` is checked first, so a key defined there shadows the same key in
                    // application resources.
                    if (__root != null && __root.TryGetValue(key, out var value))
                    {
                        return value;
                    }
                    if (Application.Current != null && Application.Current.Resources.TryGetValue(key, out value))
                    {
                        return value;
                    }
                    // A missing key fails style creation immediately, rather than leaving an unset
                    // value on the button.
                    throw new KeyNotFoundException($"StaticResource not found for key {key}");
                }

                var style = new Style(typeof(Button));
                // Phones get a height of 48; every other idiom gets 54.
                style.Setters.Add(new Setter { Property = VisualElement.HeightRequestProperty, Value = new OnIdiom<double> { Default = 54d, Phone = 48d } });
                style.Setters.Add(new Setter { Property = Button.CornerRadiusProperty, Value = 12 });
                style.Setters.Add(new Setter { Property = Button.BorderWidthProperty, Value = 0d });
                style.Setters.Add(new Setter { Property = Button.FontAttributesProperty, Value = FontAttributes.Bold });
                style.Setters.Add(new Setter { Property = Button.FontSizeProperty, Value = Resource("FontSizeNormal") });
                style.Setters.Add(new Setter
                {
                    Property = VisualElement.BackgroundColorProperty,
                    Value = AppThemeValue.Binding(Resource("Gray900"), Resource("Gray100"))
                });
                // These arguments line up by position with the background pair: a Gray900
                // background goes with White text, and a Gray100 background with Gray900 text.
                style.Setters.Add(new Setter
                {
                    Property = Button.TextColorProperty,
                    Value = AppThemeValue.Binding(Resource("White"), Resource("Gray900"))
                });
                return style;
            }
        }
    }
}
