/*
 * Builds two MAUI styles in code, one for Border and one for CheckBox, and returns each as a new
 * Style object on every call. Colors come from the resources of __root by key and switch between
 * light and dark theme values. The CheckBox style also carries visual states, so its color changes
 * when the control is disabled.
 */
namespace SelvoLio.Views;

using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Shapes;
using Microsoft.Maui.Graphics;

public partial class TpeTechAdminView : ContentPage
{
    private sealed partial class btc
    {
        internal Style aigg()
        {
            var borderStyle = new Style(typeof(Border));

            // The stroke color is Gray200 in the light theme and Gray500 in the dark theme. Each
            // looked-up resource must be a Color, or the cast fails.
            var stroke = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension {
                Light = (Color)__root.Resources["Gray200"],
                Dark = (Color)__root.Resources["Gray500"]
            });
            borderStyle.Setters.Add(new Setter { Property = Border.StrokeProperty, Value = stroke });
            // The string "Rectangle" is parsed into a shape, giving square corners.
            borderStyle.Setters.Add(new Setter
            {
                Property = Border.StrokeShapeProperty,
                Value = new StrokeShapeTypeConverter().ConvertFromInvariantString("Rectangle") as IShape
            });
            borderStyle.Setters.Add(new Setter { Property = View.MarginProperty, Value = new Thickness(0d) });
            borderStyle.Setters.Add(new Setter { Property = Border.StrokeThicknessProperty, Value = 1d });

            return borderStyle;
        }

        internal Style aigh()
        {
            var checkBoxStyle = new Style(typeof(CheckBox));

            var color = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension {
                Light = (Color)__root.Resources["Primary"],
                Dark = (Color)__root.Resources["White"]
            });
            checkBoxStyle.Setters.Add(new Setter { Property = CheckBox.ColorProperty, Value = color });

            var commonStates = new VisualStateGroup { Name = "CommonStates" };
            // Normal has no setters of its own. When the control goes back to Normal, the Disabled
            // setters are dropped and the base Color setter applies again.
            var normal = new VisualState { Name = "Normal" };
            commonStates.States.Add(normal);

            var disabled = new VisualState { Name = "Disabled" };
            var disabledColor = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension {
                Light = (Color)__root.Resources["Gray300"],
                Dark = (Color)__root.Resources["Gray600"]
            });
            disabled.Setters.Add(new Setter { Property = CheckBox.ColorProperty, Value = disabledColor });
            commonStates.States.Add(disabled);

            var groups = new VisualStateGroupList();
            groups.Add(commonStates);
            // The visual state groups are attached through a setter, so every CheckBox that uses
            // this style gets them.
            checkBoxStyle.Setters.Add(new Setter { Property = VisualStateManager.VisualStateGroupsProperty, Value = groups });

            return checkBoxStyle;
        }
    }
}
