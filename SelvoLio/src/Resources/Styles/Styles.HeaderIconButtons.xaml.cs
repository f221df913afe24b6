/*
 * Builds Button styles for header icon buttons, one per icon. Each public factory passes a glyph
 * resource key to one shared helper, so every resulting style differs only in its glyph. The
 * helper turns the key into a Material Icons font image and sets it as the button's image on top
 * of a shared base style.
 */
using System.Collections.Generic;
using Microsoft.Maui.Controls;

namespace SelvoLio.Resources.Styles {
    public partial class StylesDictionary : ResourceDictionary {
        private sealed partial class StyleBuilder
        {
            /// <summary>
            /// Returns the style typed as object, although the helper produces a Style.
            /// </summary>
            internal object CreateCloseButtonStyle() {
                return CreateHeaderIconButtonStyle("IconClose");
            }

            internal object CreateBackButtonStyle() {
                return CreateHeaderIconButtonStyle("IconArrowBack");
            }

            internal object CreateSettingsButtonStyle() {
                return CreateHeaderIconButtonStyle("IconSettings");
            }

            internal object CreateMenuButtonStyle() {
                return CreateHeaderIconButtonStyle("IconMenu");
            }

            internal object CreatePowerButtonStyle() {
                return CreateHeaderIconButtonStyle("IconPower");
            }

            private Style CreateHeaderIconButtonStyle(string glyphKey) {
                FontImageSource icon = new FontImageSource();
                icon.SetValue(FontImageSource.FontFamilyProperty, "MaterialIcons");
                // The glyph is whatever FindStaticResource returns for the given key.
                icon.SetValue(FontImageSource.GlyphProperty, FindStaticResource(glyphKey));
                icon.SetValue(FontImageSource.SizeProperty, 36.0);
                // Black under the light app theme and white under the dark theme, so the icon
                // stays visible against either background.
                icon.SetAppThemeColor(FontImageSource.ColorProperty,
                    global::Microsoft.Maui.Graphics.Colors.Black,
                    global::Microsoft.Maui.Graphics.Colors.White);

                // BaseResourceKey makes this style inherit the setters of the resource keyed
                // "HeaderButtonStyle", which is looked up at runtime.
                Style style = new Style(typeof(Button)) { BaseResourceKey = "HeaderButtonStyle" };
                style.Setters.Add(new Setter { Property = Button.ImageSourceProperty, Value = icon });
                return style;
            }

        }
    }
}
