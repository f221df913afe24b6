/*
 * Builds a Button style in code whose colors follow the app's light or dark theme, while font,
 * size, corner radius, padding and margin stay fixed. Each themed color goes through
 * CreateThemeColor, which reads two Color entries from this view's Resources and wraps them in one
 * theme binding. The disabled and pressed visual states override text and background colors. Every
 * resource key must be present when CreateButtonStyle runs, because each lookup happens while the
 * style is built.
 */
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;

namespace SelvoLio.Views
{
    public partial class UIDimensionEntryView : ContentView
    {
        #region Button Style

        private Style CreateButtonStyle()
        {
            var style = new Style(typeof(Button));

            style.Setters.Add(new Setter
            {
                Property = Button.TextColorProperty,
                Value = CreateThemeColor("Black", "White")
            });

            style.Setters.Add(new Setter
            {
                Property = VisualElement.BackgroundColorProperty,
                Value = CreateThemeColor("Gray100", "Gray600")
            });

            style.Setters.Add(new Setter
            {
                Property = Button.FontFamilyProperty,
                Value = "OpenSansRegular"
            });

            // The resource value is cast directly, so FontSizeNormal must hold a boxed double; a
            // missing key or an int value fails here.
            style.Setters.Add(new Setter
            {
                Property = Button.FontSizeProperty,
                Value = (double)Resources["FontSizeNormal"]
            });

            style.Setters.Add(new Setter
            {
                Property = Button.CornerRadiusProperty,
                Value = 8
            });

            style.Setters.Add(new Setter
            {
                Property = Button.PaddingProperty,
                Value = new Thickness(10d)
            });

            style.Setters.Add(new Setter
            {
                Property = View.MarginProperty,
                Value = new Thickness(0d)
            });

            // Normal has no setters, so a button returning to it falls back to the base setters
            // above.
            var normalState = new VisualState { Name = "Normal" };

            var disabledState = new VisualState { Name = "Disabled" };
            disabledState.Setters.Add(new Setter
            {
                Property = Button.TextColorProperty,
                Value = CreateThemeColor("Gray400", "Gray200")
            });
            disabledState.Setters.Add(new Setter
            {
                Property = VisualElement.BackgroundColorProperty,
                Value = CreateThemeColor("Gray200", "Gray600")
            });

            var pressedState = new VisualState { Name = "Pressed" };
            pressedState.Setters.Add(new Setter
            {
                Property = Button.TextColorProperty,
                Value = CreateThemeColor("Gray950", "Gray200")
            });
            // Ripple is used for both themes, so the pressed background is the same in light and
            // dark mode.
            pressedState.Setters.Add(new Setter
            {
                Property = VisualElement.BackgroundColorProperty,
                Value = CreateThemeColor("Ripple", "Ripple")
            });

            // Putting all three states in one group means only one of them is active at a time.
            var commonStates = new VisualStateGroup { Name = "CommonStates" };
            commonStates.States.Add(normalState);
            commonStates.States.Add(disabledState);
            commonStates.States.Add(pressedState);

            var visualStateGroups = new VisualStateGroupList();
            visualStateGroups.Add(commonStates);

            style.Setters.Add(new Setter
            {
                Property = VisualStateManager.VisualStateGroupsProperty,
                Value = visualStateGroups
            });

            return style;
        }

        private global::Microsoft.Maui.Controls.BindingBase CreateThemeColor(string lightKey, string darkKey)
        {
            return AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension {
                // Both colors are read once here and kept as values, so later changes to these
                // resource entries do not reach the binding.
                Light = (Color)Resources[lightKey],
                Dark = (Color)Resources[darkKey]
            });
        }

        #endregion
    }
}
