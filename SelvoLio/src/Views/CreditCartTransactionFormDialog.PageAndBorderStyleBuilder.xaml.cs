/*
 * Builds two implicit styles for the page's resources out of the root page's resource dictionary.
 * The page style targets Page and every derived page type. It turns off the iOS safe-area
 * handling, takes its padding from a dynamic resource and picks a light or dark background. The
 * border style gives Border views a themed one-unit rectangular stroke with no margin. Both
 * methods read colours from the root's resources, so those must be loaded before either is called.
 */
namespace SelvoLio.Views
{
    public partial class CreditCartTransactionFormDialog : global::Microsoft.Maui.Controls.ContentPage
    {
        private sealed partial class ResourceBuilder
        {
            internal global::Microsoft.Maui.Controls.Style CreatePageStyle()
            {
                // With ApplyToDerivedTypes set, ContentPage and other Page subclasses also match;
                // without it only elements whose exact type is Page would get this style.
                var style = new global::Microsoft.Maui.Controls.Style(typeof(global::Microsoft.Maui.Controls.Page))
                {
                    ApplyToDerivedTypes = true
                };
                style.Setters.Add(new global::Microsoft.Maui.Controls.Setter()
                {
                    Property = global::Microsoft.Maui.Controls.PlatformConfiguration.iOSSpecific.Page.UseSafeAreaProperty,
                    Value = false
                });
                style.Setters.Add(new global::Microsoft.Maui.Controls.Setter()
                {
                    // The padding is resolved at runtime from the "PageSafeAreaPadding" key, so
                    // pages pick up changes to that resource; this stands in for the iOS safe area
                    // turned off above.
                    Property = global::Microsoft.Maui.Controls.Page.PaddingProperty,
                    Value = new global::Microsoft.Maui.Controls.Internals.DynamicResource("PageSafeAreaPadding")
                });
                style.Setters.Add(new global::Microsoft.Maui.Controls.Setter()
                {
                    Property = global::Microsoft.Maui.Controls.VisualElement.BackgroundColorProperty,
                    Value = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension {
                        // The root's resources must already hold Color values under "White" and
                        // "Black", or this lookup or cast fails while the style is built.
                        Light = (global::Microsoft.Maui.Graphics.Color)this.__root.Resources["White"],
                        Dark = (global::Microsoft.Maui.Graphics.Color)this.__root.Resources["Black"]
                    })
                });
                return style;
            }

            internal global::Microsoft.Maui.Controls.Style CreateBorderStyle()
            {
                // Without ApplyToDerivedTypes this style matches only views whose exact type is
                // Border.
                var style = new global::Microsoft.Maui.Controls.Style(typeof(global::Microsoft.Maui.Controls.Border));
                style.Setters.Add(new global::Microsoft.Maui.Controls.Setter()
                {
                    Property = global::Microsoft.Maui.Controls.Border.StrokeProperty,
                    Value = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension {
                        Light = (global::Microsoft.Maui.Graphics.Color)this.__root.Resources["Gray200"],
                        Dark = (global::Microsoft.Maui.Graphics.Color)this.__root.Resources["Gray500"]
                    })
                });
                style.Setters.Add(new global::Microsoft.Maui.Controls.Setter()
                {
                    Property = global::Microsoft.Maui.Controls.Border.StrokeShapeProperty,
                    Value = new global::Microsoft.Maui.Controls.Shapes.StrokeShapeTypeConverter().ConvertFromInvariantString("Rectangle") as global::Microsoft.Maui.Graphics.IShape
                });
                style.Setters.Add(new global::Microsoft.Maui.Controls.Setter()
                {
                    Property = global::Microsoft.Maui.Controls.View.MarginProperty,
                    Value = new global::Microsoft.Maui.Thickness(0d)
                });
                style.Setters.Add(new global::Microsoft.Maui.Controls.Setter()
                {
                    Property = global::Microsoft.Maui.Controls.Border.StrokeThicknessProperty,
                    Value = 1d
                });
                return style;
            }
        }
    }
}
