/*
 * Builds two MAUI styles in code, one for Label and one for Border. Each colour is read from
 * __root.Resources by key and passed to AppThemeBindings.Create as a light and dark pair. Every
 * key used must therefore exist in that dictionary before either method runs. The casts to Color
 * mean a resource of another type fails when the method is called. Each call returns a new Style.
 */
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;

namespace SelvoLio.Views
{
    public partial class UIVButtonView : ContentView
    {
        private sealed partial class boq
        {
            /// <summary>
            /// Plain setters fix the text colour, font, zero padding and margin, and font size, and
            /// the disabled look is added on top through visual states.
            /// </summary>
            internal Style CreateLabelStyle()
            {
                var style = new Style(typeof(Label));

                style.Setters.Add(new Setter
                {
                    Property = Label.TextColorProperty,
                    Value = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension {
                        Light = (Color)__root.Resources["Gray900"],
                        Dark = (Color)__root.Resources["White"]
                    })
                });
                style.Setters.Add(new Setter { Property = Label.FontFamilyProperty, Value = "OpenSansRegular" });
                style.Setters.Add(new Setter { Property = Label.PaddingProperty, Value = new Thickness(0d) });
                style.Setters.Add(new Setter { Property = View.MarginProperty, Value = new Thickness(0d) });
                style.Setters.Add(new Setter { Property = Label.FontSizeProperty, Value = double0 });

                // Normal has no setters, so going back to it removes the Disabled setter and the
                // label returns to the base TextColor set above.
                var normal = new VisualState { Name = "Normal" };
                var disabled = new VisualState { Name = "Disabled" };
                disabled.Setters.Add(new Setter
                {
                    Property = Label.TextColorProperty,
                    Value = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension {
                        Light = (Color)__root.Resources["Gray300"],
                        Dark = (Color)__root.Resources["Gray600"]
                    })
                });

                // The group must be named CommonStates, the group in which MAUI switches between
                // Normal and Disabled as IsEnabled changes.
                var commonStates = new VisualStateGroup { Name = "CommonStates" };
                commonStates.States.Add(normal);
                commonStates.States.Add(disabled);

                var groups = new VisualStateGroupList();
                groups.Add(commonStates);

                style.Setters.Add(new Setter { Property = VisualStateManager.VisualStateGroupsProperty, Value = groups });
                return style;
            }

            /// <summary>
            /// Gives a Border a theme-dependent stroke of thickness 1 on a plain rectangle, with no
            /// margin.
            /// </summary>
            internal Style CreateBorderStyle()
            {
                var style = new Style(typeof(Border));

                style.Setters.Add(new Setter
                {
                    Property = Border.StrokeProperty,
                    Value = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension {
                        Light = (Color)__root.Resources["Gray200"],
                        Dark = (Color)__root.Resources["Gray500"]
                    })
                });
                style.Setters.Add(new Setter { Property = Border.StrokeShapeProperty, Value = new Microsoft.Maui.Controls.Shapes.Rectangle() });
                style.Setters.Add(new Setter { Property = View.MarginProperty, Value = new Thickness(0d) });
                style.Setters.Add(new Setter { Property = Border.StrokeThicknessProperty, Value = 1d });
                return style;
            }
        }
    }
}
