using System.Collections.Generic;
using Microsoft.Maui.Controls;

namespace SelvoLio.Resources.Styles {
    public partial class StylesDictionary : ResourceDictionary {
        private sealed partial class gr
        {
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

            /// <summary>
            /// Each call builds a new FontImageSource, so no icon instance is shared between button
            /// styles.
            /// </summary>
            private Style CreateHeaderIconButtonStyle(string glyphKey) {
                FontImageSource icon = new FontImageSource();
                icon.SetValue(FontImageSource.FontFamilyProperty, "MaterialIcons");
                icon.SetValue(FontImageSource.GlyphProperty, FindStaticResource(glyphKey));
                icon.SetValue(FontImageSource.SizeProperty, 36.0);
                // Black on light theme and white on dark theme, switched automatically when the
                // app theme changes.
                icon.SetAppThemeColor(FontImageSource.ColorProperty,
                    global::Microsoft.Maui.Graphics.Colors.Black,
                    global::Microsoft.Maui.Graphics.Colors.White);

                // BaseResourceKey makes the shared header look a dynamic base style, so it is
                // looked up at runtime rather than when this style is built.
                Style style = new Style(typeof(Button)) { BaseResourceKey = "HeaderButtonStyle" };
                style.Setters.Add(new Setter { Property = Button.ImageSourceProperty, Value = icon });
                return style;
            }

            /// <summary>
            /// Looks in this dictionary first, then in the application resources, so a local glyph
            /// key wins over an app-wide one. A key found in neither throws KeyNotFoundException,
            /// and because the glyph is fetched while the style is built, the error surfaces when
            /// the style is created.
            /// </summary>
            private object FindStaticResource(string key) {
                if (__root.TryGetValue(key, out object value))
                    return value;
                if (Application.Current != null && Application.Current.Resources.TryGetValue(key, out value))
                    return value;
                throw new KeyNotFoundException($"StaticResource not found for key {key}");
            }
        }
    }
}
