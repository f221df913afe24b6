/*
 * Builds this page's resources in code: a header image style, a back-button style, a zero-spacing
 * grid style, a label style, and a set of fixed gray, black, white and translucent colors. Most
 * factories return object, and the back-button style pulls its base style from the
 * "HeaderButtonStyle" resource at runtime. The label style reads "Gray900" and "White" from the
 * page's Resources, so those entries must already be there when it is created. A small nested
 * service provider lets the label style turn a theme-aware color into a setter binding.
 */
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Xaml;
using Microsoft.Maui.Graphics;
using System;

namespace SelvoLio.Views
{
    public partial class BOGroupLaunchView : ContentPage
    {
        /// <summary>
        /// Places the image in column 0, spanning rows 0 and 1, at a fixed 36 by 36 size.
        /// </summary>
        private static object CreateHeaderImageStyle()
        {
            var style = new Style(typeof(Image));
            style.Setters.Add(new Setter { Property = Grid.RowProperty, Value = 0 });
            style.Setters.Add(new Setter { Property = Grid.RowSpanProperty, Value = 2 });
            style.Setters.Add(new Setter { Property = Grid.ColumnProperty, Value = 0 });
            style.Setters.Add(new Setter { Property = VisualElement.HeightRequestProperty, Value = 36d });
            style.Setters.Add(new Setter { Property = VisualElement.WidthRequestProperty, Value = 36d });
            return style;
        }

        private static object CreateGray172Color() => Color.FromRgb(172, 172, 172);

        private static object CreateGray64Color() => Color.FromRgb(64, 64, 64);

        private static object CreateGray33Color() => Color.FromRgb(33, 33, 33);

        private static object CreateWhiteColor() => Colors.White;

        private static object CreateBlackColor() => Colors.Black;

        private static object CreateGray200Color() => Color.FromRgb(200, 200, 200);

        private static object CreateGray110Color() => Color.FromRgb(110, 110, 110);

        private static object CreateGray225Color() => Color.FromRgb(225, 225, 225);

        private static object CreateGray145Color() => Color.FromRgb(145, 145, 145);

        private static object CreateGray20Color() => Color.FromRgb(20, 20, 20);

        /// <summary>
        /// The integer overload takes channels from 0 to 255, so an alpha of 64 gives black at
        /// about 25% opacity (64 / 255 ≈ 0.25).
        /// </summary>
        private static object CreateTranslucentBlackColor() => Color.FromRgba(0, 0, 0, 64);

        /// <summary>
        /// Same RGB value as CreateGray64Color; it is a separate factory.
        /// </summary>
        private static object CreateAlternateGray64Color() => Color.FromRgb(64, 64, 64);

        private static object CreateGray241Color() => Color.FromRgb(241, 241, 241);

        private static object CreateGray48Color() => Color.FromRgb(48, 48, 48);

        private static object CreateGray248Color() => Color.FromRgb(248, 248, 248);

        /// <summary>
        /// Sets only the icon and takes every other setter from whatever style is found under
        /// "HeaderButtonStyle" when the style is applied.
        /// </summary>
        private static object CreateBackButtonStyle()
        {
            var icon = new FontImageSource
            {
                FontFamily = "MaterialIcons",
                Glyph = "\uE5C4",
                Size = 36d
            };
            // The glyph is black in the light theme and white in the dark theme, so it follows
            // theme switches without rebuilding the style.
            icon.SetAppThemeColor(FontImageSource.ColorProperty, Colors.Black, Colors.White);

            var style = new Style(typeof(Button)) { BaseResourceKey = "HeaderButtonStyle" };
            style.Setters.Add(new Setter { Property = Button.ImageSourceProperty, Value = icon });
            return style;
        }

        /// <summary>
        /// Clears margin, padding and row and column spacing so cells sit edge to edge.
        /// </summary>
        private static Style CreateGridStyle()
        {
            var style = new Style(typeof(Grid));
            style.Setters.Add(new Setter { Property = View.MarginProperty, Value = new Thickness(0d) });
            style.Setters.Add(new Setter { Property = Microsoft.Maui.Controls.Layout.PaddingProperty, Value = new Thickness(0d) });
            style.Setters.Add(new Setter { Property = Grid.ColumnSpacingProperty, Value = 0d });
            style.Setters.Add(new Setter { Property = Grid.RowSpacingProperty, Value = 0d });
            return style;
        }

        /// <summary>
        /// An instance method because it reads this page's Resources; the indexer throws if
        /// "Gray900" or "White" is missing, and the cast throws if either is not a Color.
        /// </summary>
        private object CreateLabelStyle()
        {
            var style = new Style(typeof(Label));
            style.Setters.Add(new Setter { Property = Label.FontFamilyProperty, Value = "OpenSansRegular" });
            style.Setters.Add(new Setter { Property = View.HorizontalOptionsProperty, Value = LayoutOptions.Center });
            style.Setters.Add(new Setter { Property = Label.HorizontalTextAlignmentProperty, Value = TextAlignment.Center });
            style.Setters.Add(new Setter { Property = Label.VerticalTextAlignmentProperty, Value = TextAlignment.Start });

            var lightColor = (Color)Resources["Gray900"];
            var darkColor = (Color)Resources["White"];
            var textColorSetter = new Setter { Property = Label.TextColorProperty };
            var themeBinding = new AppThemeBindingExtension { Light = lightColor, Dark = darkColor };
            // Turning the extension into a binding makes the text color follow later theme
            // changes; the provider describes the setter and its TextColor property as the target
            // of that value.
            textColorSetter.Value = ((IMarkupExtension<BindingBase>)themeBinding).ProvideValue(new SetterValueTarget(textColorSetter));
            style.Setters.Add(textColorSetter);
            return style;
        }

        /// <summary>
        /// A minimal provider that answers only requests for IProvideValueTarget, returning itself,
        /// and returns null for any other service.
        /// </summary>
        private sealed class SetterValueTarget : IServiceProvider, IProvideValueTarget
        {
            public SetterValueTarget(Setter setter)
            {
                TargetObject = setter;
                TargetProperty = setter.Property;
            }

            public object TargetObject { get; }

            public object TargetProperty { get; }

            public object GetService(Type serviceType) => serviceType == typeof(IProvideValueTarget) ? this : null;
        }
    }
}
