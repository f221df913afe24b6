/*
 * Supplies a page's resources: opaque grays, translucent blacks, two value converters, a style for
 * icon images and a style for a back button. Each factory returns object, so callers get untyped
 * values and must know the type behind each one. Most factories build a new instance on each call.
 * The white and black factories instead return the library's shared colors.
 */
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;

namespace SelvoLio.Views
{
    public partial class CashCounterWithoutScanView : ContentPage
    {
        /// <summary>
        /// Private and static, so only this page can call these factories, and they keep no state
        /// between calls.
        /// </summary>
        private static class PageResources
        {
            internal static object CreateGray919191()
            {
                // Color takes red, green, blue and alpha as floats from 0 to 1. Equal channels
                // give a gray, and alpha 1 makes it opaque.
                return new Color(0.5686275f, 0.5686275f, 0.5686275f, 1f);
            }

            internal static object CreateAmountConverter()
            {
                // A new converter is made on every call, so separate uses share no converter
                // instance.
                return new global::SelvoLio.Converters.AmountConverter();
            }

            internal static object CreateBoolToSelectedBackgroundColorConverter()
            {
                return new global::SelvoLio.Converters.BoolToSelectedBackgroundColorConverter();
            }

            internal static object CreateGray404040()
            {
                return new Color(0.2509804f, 0.2509804f, 0.2509804f, 1f);
            }

            internal static object CreateBlackAlpha88()
            {
                // Alpha of about 0.53 makes this black partly see-through; the next factory uses
                // 0.6, which is slightly more opaque.
                return new Color(0f, 0f, 0f, 0.53333336f);
            }

            internal static object CreateBlackAlpha99()
            {
                return new Color(0f, 0f, 0f, 0.6f);
            }

            internal static object CreateIconImageStyle()
            {
                var style = new Style(typeof(Image));

                // Puts the image in column 0 and has it span rows 0 and 1. These attached
                // properties only take effect when the image sits inside a Grid.
                style.Setters.Add(new Setter { Property = Grid.RowProperty, Value = 0 });
                style.Setters.Add(new Setter { Property = Grid.RowSpanProperty, Value = 2 });
                style.Setters.Add(new Setter { Property = Grid.ColumnProperty, Value = 0 });
                // The sizes are double literals to match the double-typed size request properties.
                style.Setters.Add(new Setter { Property = VisualElement.HeightRequestProperty, Value = 36.0 });
                style.Setters.Add(new Setter { Property = VisualElement.WidthRequestProperty, Value = 36.0 });
                return style;
            }

            internal static object CreateGrayACACAC()
            {
                return new Color(0.6745098f, 0.6745098f, 0.6745098f, 1f);
            }

            internal static object CreateGray212121()
            {
                return new Color(0.12941177f, 0.12941177f, 0.12941177f, 1f);
            }

            internal static object CreateWhite()
            {
                // Returns the shared library value rather than a new Color.
                return Colors.White;
            }

            internal static object CreateBlack()
            {
                return Colors.Black;
            }

            internal static object CreateGrayC8C8C8()
            {
                return new Color(0.78431374f, 0.78431374f, 0.78431374f, 1f);
            }

            internal static object CreateGray6E6E6E()
            {
                return new Color(0.43137255f, 0.43137255f, 0.43137255f, 1f);
            }

            internal static object CreateGrayE1E1E1()
            {
                return new Color(0.88235295f, 0.88235295f, 0.88235295f, 1f);
            }

            internal static object CreateGray141414()
            {
                return new Color(0.078431375f, 0.078431375f, 0.078431375f, 1f);
            }

            internal static object CreateBlackAlpha40()
            {
                return new Color(0f, 0f, 0f, 0.2509804f);
            }

            internal static object CreateGrayF1F1F1()
            {
                return new Color(0.94509804f, 0.94509804f, 0.94509804f, 1f);
            }

            internal static object CreateGray303030()
            {
                return new Color(0.1882353f, 0.1882353f, 0.1882353f, 1f);
            }

            internal static object CreateGrayF8F8F8()
            {
                return new Color(0.972549f, 0.972549f, 0.972549f, 1f);
            }

            internal static object CreateBackButtonStyle()
            {
                // Draws the icon as a 36-unit font glyph, so the font must be registered under the
                // MaterialIcons name.
                var icon = new FontImageSource
                {
                    FontFamily = "MaterialIcons",
                    Glyph = "\ue5c4",
                    Size = 36.0
                };
                // The icon colour follows the app theme: black under the light theme, white under
                // the dark theme.
                icon.SetAppThemeColor(FontImageSource.ColorProperty, Colors.Black, Colors.White);

                // Takes its base setters from the resource under HeaderButtonStyle, looked up at
                // run time, and adds only the image source.
                var style = new Style(typeof(Button)) { BaseResourceKey = "HeaderButtonStyle" };
                style.Setters.Add(new Setter { Property = Button.ImageSourceProperty, Value = icon });
                return style;
            }
        }
    }
}
