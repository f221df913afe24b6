/*
 * Builds two styles in code for this view, one for Label and one for Border, reading colors and
 * the font size from the view's own Resources. Light and dark color pairs are wrapped in an
 * AppThemeBindingExtension and passed to AppThemeBindings.Create. Resources must already hold
 * every key used here, with values of the cast types, before either method is called.
 */
using Microsoft.Maui.Controls.Shapes;

namespace SelvoLio.Views;

public partial class UserSelectOverlayView : ContentView
{
    // Les couleurs proviennent des ressources de la vue (Gray200 <-> Gray500, Gray900 <-> White,
    // Gray300 <-> Gray600) et basculent avec le thème clair / sombre.
    private Style CreateLabelStyle()
    {
        var style = new Style(typeof(Microsoft.Maui.Controls.Label));

        style.Setters.Add(new Setter
        {
            Property = Label.TextColorProperty,
            Value = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension {
                Light = (Color)Resources["Gray900"],
                Dark = (Color)Resources["White"]
            })
        });
        style.Setters.Add(new Setter { Property = Label.FontFamilyProperty, Value = "OpenSansRegular" });
        style.Setters.Add(new Setter { Property = Label.PaddingProperty, Value = new Thickness(0) });
        style.Setters.Add(new Setter { Property = View.MarginProperty, Value = new Thickness(0) });
        // The resource must be stored as a double, since unboxing another numeric type with this
        // cast fails at runtime.
        style.Setters.Add(new Setter { Property = Label.FontSizeProperty, Value = (double)Resources["FontSizeNormal"] });

        style.Setters.Add(new Setter
        {
            Property = VisualStateManager.VisualStateGroupsProperty,
            Value = new VisualStateGroupList()
            {
                new VisualStateGroup()
                {
                    // These group and state names match the ones the visual state manager applies
                    // when IsEnabled changes.
                    Name = "CommonStates",
                    States = {
                        new VisualState()
                        {
                            // Normal has no setters, so on leaving Disabled the label falls back
                            // to the TextColor set by the style's own setter.
                            Name = "Normal",
                        },

                        new VisualState()
                        {
                            Name = "Disabled",
                            Setters = {
                                new Setter
                                {
                                    Property = Label.TextColorProperty,
                                    Value = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension {
                                        Light = (Color)Resources["Gray300"],
                                        Dark = (Color)Resources["Gray600"]
                                    })
                                }
                            }
                        }
                    }
                }
            }
        });

        return style;
    }

    /// <summary>
    /// Gives a Border a thin theme-dependent gray outline with a rectangular shape and no margin.
    /// </summary>
    private Style CreateRectangleFrameStyle()
    {
        var style = new Style(typeof(Border));

        style.Setters.Add(new Setter
        {
            Property = Border.StrokeProperty,
            Value = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension {
                Light = (Color)Resources["Gray200"],
                Dark = (Color)Resources["Gray500"]
            })
        });
        // Converts the string as XAML would; if the result is not an IShape, the as cast yields
        // null.
        style.Setters.Add(new Setter { Property = Border.StrokeShapeProperty, Value = new StrokeShapeTypeConverter().ConvertFromInvariantString("Rectangle") as IShape });
        style.Setters.Add(new Setter { Property = View.MarginProperty, Value = new Thickness(0) });
        // Written as a double literal to match the double type of StrokeThickness.
        style.Setters.Add(new Setter { Property = Border.StrokeThicknessProperty, Value = 1d });

        return style;
    }
}
