/*
 * Builds three MAUI styles for the style dictionary: a drop-down button, a centered label and an
 * alert label. Each method creates a new Style on every call and returns it as object. Each one
 * looks up other resources by key through FindStaticResource, so those keys must resolve before
 * the method runs.
 */
using System.Collections.Generic;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Devices;
using Microsoft.Maui.Graphics;
namespace SelvoLio.Resources.Styles {
    public partial class StylesDictionary: global::Microsoft.Maui.Controls.ResourceDictionary {
        private sealed partial class StyleBuilder {
            internal object CreateDropDownButtonStyle() {
                var style = new Style(typeof(Button));
                // Inherits the transparent button look. If the resource under this key is not a
                // Style, the cast throws.
                style.BasedOn = (Style)FindStaticResource("TransparentButton");
                var iconSource = new FontImageSource();
                iconSource.SetValue(FontImageSource.FontFamilyProperty, "MaterialIcons");
                iconSource.SetValue(FontImageSource.GlyphProperty, FindStaticResource("IconArrowDropDown"));
                iconSource.SetValue(FontImageSource.SizeProperty, 24d);
                // Uses a black arrow in the light theme and a white one in the dark theme, so the
                // glyph stays visible on the transparent button.
                iconSource.SetAppThemeColor(FontImageSource.ColorProperty, Colors.Black, Colors.White);
                style.Setters.Add(new Setter { Property = Button.ImageSourceProperty, Value = iconSource });
                return style;
            }
            internal object CreateCenteredLabelStyle() {
                var style = new Style(typeof(Label));
                style.Setters.Add(new Setter { Property = Label.FontFamilyProperty, Value = FindStaticResource("DefaultFontFamily") });
                // The idiom is read once, when the style is built. A phone gets FontSizeSmall; a
                // tablet, desktop or any other idiom gets FontSizeNormal.
                var fontSize = DeviceInfo.Idiom == DeviceIdiom.Phone
                    ? FindStaticResource("FontSizeSmall")
                    : FindStaticResource("FontSizeNormal");
                style.Setters.Add(new Setter { Property = Label.FontSizeProperty, Value = fontSize });
                style.Setters.Add(new Setter { Property = View.VerticalOptionsProperty, Value = LayoutOptions.Center });
                style.Setters.Add(new Setter { Property = Label.HorizontalTextAlignmentProperty, Value = TextAlignment.Center });
                style.Setters.Add(new Setter { Property = Label.VerticalTextAlignmentProperty, Value = TextAlignment.Center });
                // Thickness takes left, top, right, bottom, so phones get 2 units above and below
                // and every other idiom gets none.
                var margin = new OnIdiom<Thickness> { Phone = new Thickness(0, 2, 0, 2), Default = new Thickness(0, 0, 0, 0) };
                style.Setters.Add(new Setter { Property = View.MarginProperty, Value = margin });
                return style;
            }
            internal object CreateAlertLabelStyle() {
                var style = new Style(typeof(Label));
                // Setters added below replace the same properties inherited from
                // LabelAttributeStyle, giving white text on crimson.
                style.BasedOn = (Style)FindStaticResource("LabelAttributeStyle");
                style.Setters.Add(new Setter { Property = Label.TextColorProperty, Value = Colors.White });
                style.Setters.Add(new Setter { Property = VisualElement.BackgroundColorProperty, Value = Colors.Crimson });
                return style;
            }
        }
    }
}
