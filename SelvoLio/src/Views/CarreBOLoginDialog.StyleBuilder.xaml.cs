/*
 * Builds three MAUI styles in code, one each for Border, Grid and Label, and returns each as an
 * object. Theme-dependent colours come from keyed entries in __root.Resources, wrapped in
 * AppThemeBindings so the value follows the light or dark app theme. The Label style picks its
 * font size by device idiom from the double1 and double2 fields, so __root's resources and those
 * fields must be set before any of these methods runs.
 */
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Shapes;
using Microsoft.Maui.Graphics;

namespace SelvoLio.Views
{
    public partial class CarreBOLoginDialog : ContentPage
    {
        private sealed partial class bph
        {
            /// <summary>
            /// Returns the Style typed as object, so callers have to cast it back to Style before
            /// assigning it to a Border.
            /// </summary>
            internal object CreateBorderStyle()
            {
                var style = new Style(typeof(Border));
                style.Setters.Add(new Setter
                {
                    Property = Border.StrokeProperty,
                    Value = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension {
                        // Both themes use the same Gray200 entry, so the stroke colour does not
                        // change with the theme. The cast throws if the resource is not a Color.
                        Light = (Color)__root.Resources["Gray200"],
                        Dark = (Color)__root.Resources["Gray200"],
                    }),
                });
                // A RoundRectangle with radius 8 gives all four corners of the stroke the same
                // rounding.
                style.Setters.Add(new Setter
                {
                    Property = Border.StrokeShapeProperty,
                    Value = new RoundRectangle
                    {
                        CornerRadius = new CornerRadius(8),
                    },
                });
                style.Setters.Add(new Setter
                {
                    Property = View.MarginProperty,
                    Value = new Thickness(0),
                });
                // The 1d literal keeps the value a double, which is the type that
                // StrokeThicknessProperty uses.
                style.Setters.Add(new Setter
                {
                    Property = Border.StrokeThicknessProperty,
                    Value = 1d,
                });
                style.Setters.Add(new Setter
                {
                    Property = VisualElement.BackgroundColorProperty,
                    Value = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension {
                        // The background switches between White in the light theme and Gray900 in
                        // the dark theme.
                        Light = (Color)__root.Resources["White"],
                        Dark = (Color)__root.Resources["Gray900"],
                    }),
                });
                return style;
            }

            /// <summary>
            /// Zero margin and zero padding let the grid's children sit flush against its edges.
            /// </summary>
            internal object CreateGridStyle()
            {
                var style = new Style(typeof(Grid));
                style.Setters.Add(new Setter
                {
                    Property = VisualElement.BackgroundColorProperty,
                    Value = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension {
                        Light = (Color)__root.Resources["Gray025"],
                        Dark = (Color)__root.Resources["Gray600"],
                    }),
                });
                style.Setters.Add(new Setter
                {
                    Property = View.MarginProperty,
                    Value = new Thickness(0),
                });
                style.Setters.Add(new Setter
                {
                    Property = Microsoft.Maui.Controls.Layout.PaddingProperty,
                    Value = new Thickness(0),
                });
                return style;
            }

            internal object CreateLabelStyle()
            {
                var style = new Style(typeof(Label));
                style.Setters.Add(new Setter
                {
                    Property = Label.FontFamilyProperty,
                    Value = "NunitoRegular",
                });
                style.Setters.Add(new Setter
                {
                    Property = Label.FontSizeProperty,
                    Value = (double)new OnIdiom<double>
                    {
                        // The cast to double resolves the OnIdiom value once, when the style is
                        // built. A phone gets double2, a tablet gets double1, and other idioms
                        // fall back to Default, which is also double1.
                        Default = double1,
                        Phone = double2,
                        Tablet = double1,
                    },
                });
                style.Setters.Add(new Setter
                {
                    Property = Label.FontAttributesProperty,
                    Value = FontAttributes.Bold,
                });
                // Centring the text both horizontally and vertically places it in the middle of
                // the label's full bounds.
                style.Setters.Add(new Setter
                {
                    Property = Label.HorizontalTextAlignmentProperty,
                    Value = TextAlignment.Center,
                });
                style.Setters.Add(new Setter
                {
                    Property = Label.VerticalTextAlignmentProperty,
                    Value = TextAlignment.Center,
                });
                return style;
            }
        }
    }
}
