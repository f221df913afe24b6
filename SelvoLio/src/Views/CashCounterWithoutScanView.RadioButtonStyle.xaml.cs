/*
 * Builds in code a RadioButton Style that sets a transparent background, a theme-dependent text
 * and border color, a font family and size, and a Disabled visual state that greys the text. The
 * colors are read from the resources of __root, so those keys must exist there when the method
 * runs.
 */
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;

namespace SelvoLio.Views;

public partial class CashCounterWithoutScanView : ContentPage
{
    private sealed partial class bkm
    {
        internal Style CreateRadioButtonStyle()
        {
            var style = new Style(typeof(RadioButton));

            style.Setters.Add(new Setter
            {
                Property = VisualElement.BackgroundProperty,
                Value = new BrushTypeConverter().ConvertFromInvariantString("Transparent") as Brush
            });

            // The Light and Dark values switch with the app theme. The cast requires each resource
            // to be a Color.
            style.Setters.Add(new Setter
            {
                Property = RadioButton.TextColorProperty,
                Value = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension {
                    Light = (Color)__root.Resources["Black"],
                    Dark = (Color)__root.Resources["White"]
                })
            });

            style.Setters.Add(new Setter
            {
                Property = RadioButton.BorderColorProperty,
                Value = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension {
                    Light = (Color)__root.Resources["Black"],
                    Dark = (Color)__root.Resources["White"]
                })
            });

            style.Setters.Add(new Setter
            {
                Property = RadioButton.FontFamilyProperty,
                Value = "OpenSansRegular"
            });

            // The size comes from double3, which must already be set when the style is built.
            style.Setters.Add(new Setter
            {
                Property = RadioButton.FontSizeProperty,
                Value = double3
            });

            var commonStates = new VisualStateGroup { Name = "CommonStates" };
            // An empty Normal state lets the VisualStateManager leave Disabled when the control is
            // re-enabled. Without it, the grey text would stay.
            commonStates.States.Add(new VisualState { Name = "Normal" });

            var disabledState = new VisualState { Name = "Disabled" };
            disabledState.Setters.Add(new Setter
            {
                Property = RadioButton.TextColorProperty,
                Value = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension {
                    Light = (Color)__root.Resources["Gray300"],
                    Dark = (Color)__root.Resources["Gray600"]
                })
            });
            // Disabled is the only state here with setters.
            commonStates.States.Add(disabledState);

            var visualStateGroups = new VisualStateGroupList();
            visualStateGroups.Add(commonStates);

            // Because the groups are set through the style, every RadioButton using it gets these
            // states.
            style.Setters.Add(new Setter
            {
                Property = VisualStateManager.VisualStateGroupsProperty,
                Value = visualStateGroups
            });

            return style;
        }
    }
}
