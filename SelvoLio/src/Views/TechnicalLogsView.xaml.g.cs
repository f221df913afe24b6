using Microsoft.Maui;
using Microsoft.Maui.Controls;

namespace SelvoLio.Views;

public partial class TechnicalLogsView : ContentPage
{
    private sealed partial class Binding_LaunchSetup
    {
        internal Style _BuildStyle_0()
        {
            var style = new Style(typeof(ImageButton));

            var background = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension { Light = __root.Resources["Gray100"], Dark = __root.Resources["Gray600"] });
            style.Setters.Add(new Setter { Property = VisualElement.BackgroundColorProperty, Value = background });
            style.Setters.Add(new Setter { Property = ImageButton.CornerRadiusProperty, Value = 8 });
            style.Setters.Add(new Setter { Property = ImageButton.PaddingProperty, Value = new Thickness(10d) });
            style.Setters.Add(new Setter { Property = View.MarginProperty, Value = new Thickness(0d) });

            var commonStates = new VisualStateGroup { Name = "CommonStates" };
            commonStates.States.Add(new VisualState { Name = "Normal" });

            var disabled = new VisualState { Name = "Disabled" };
            var disabledBackground = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension { Light = __root.Resources["Gray200"], Dark = __root.Resources["Gray600"] });
            disabled.Setters.Add(new Setter { Property = VisualElement.BackgroundColorProperty, Value = disabledBackground });
            commonStates.States.Add(disabled);

            var pressed = new VisualState { Name = "Pressed" };
            var pressedBackground = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension { Light = __root.Resources["Ripple"], Dark = __root.Resources["Ripple"] });
            pressed.Setters.Add(new Setter { Property = VisualElement.BackgroundColorProperty, Value = pressedBackground });
            commonStates.States.Add(pressed);

            var groups = new VisualStateGroupList();
            groups.Add(commonStates);
            style.Setters.Add(new Setter { Property = VisualStateManager.VisualStateGroupsProperty, Value = groups });

            return style;
        }

        internal Style _BuildStyle_1()
        {
            var style = new Style(typeof(ActivityIndicator));

            var color = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension { Light = __root.Resources["Primary"], Dark = __root.Resources["White"] });
            style.Setters.Add(new Setter { Property = ActivityIndicator.ColorProperty, Value = color });

            return style;
        }
    }
}
