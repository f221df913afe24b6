/*
 * Builds three MAUI styles in code: one for labels, one for every page type, and one for borders.
 * Each style reads theme colors from `__root`'s resources and wraps light and dark pairs in
 * app-theme bindings, so the values switch when the app theme changes. The methods share no state
 * other than `__root`. Each call returns a new Style, and no method needs another to run first.
 */
namespace SelvoLio.Views;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Internals;
using Microsoft.Maui.Graphics;

public partial class DeviceDiagnosticsView : global::Microsoft.Maui.Controls.ContentPage
{
    private sealed partial class bou
    {
        /// <summary>
        /// Gives labels a theme-aware text color, a fixed font family, zero padding and margin, and
        /// a font size. It also adds visual states that gray the text while the label is disabled.
        /// </summary>
        internal Style adaf()
        {
            var labelStyle = new Style(typeof(Label));

            labelStyle.Setters.Add(new Setter
            {
                Property = Label.TextColorProperty,
                Value = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension {
                    Light = (Color)__root.Resources["Gray900"],
                    Dark = (Color)__root.Resources["White"],
                }),
            });
            labelStyle.Setters.Add(new Setter { Property = Label.FontFamilyProperty, Value = "OpenSansRegular" });
            labelStyle.Setters.Add(new Setter { Property = Label.PaddingProperty, Value = new Microsoft.Maui.Thickness(0d) });
            labelStyle.Setters.Add(new Setter { Property = View.MarginProperty, Value = new Microsoft.Maui.Thickness(0d) });
            // The font size is whatever `double2` holds when this method runs.
            labelStyle.Setters.Add(new Setter { Property = Label.FontSizeProperty, Value = double2 });

            // While disabled, the text color becomes a light gray in the light theme and a mid
            // gray in the dark theme.
            var disabledState = new VisualState { Name = "Disabled" };
            disabledState.Setters.Add(new Setter
            {
                Property = Label.TextColorProperty,
                Value = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension {
                    Light = (Color)__root.Resources["Gray300"],
                    Dark = (Color)__root.Resources["Gray600"],
                }),
            });

            var commonStates = new VisualStateGroup { Name = "CommonStates" };
            // The empty Normal state lets the visual state manager return to the base setters when
            // the label is re-enabled. Without it, the disabled color could remain.
            commonStates.States.Add(new VisualState { Name = "Normal" });
            commonStates.States.Add(disabledState);

            var stateGroups = new VisualStateGroupList();
            stateGroups.Add(commonStates);

            labelStyle.Setters.Add(new Setter { Property = VisualStateManager.VisualStateGroupsProperty, Value = stateGroups });
            return labelStyle;
        }

        internal Style adag()
        {
            // `ApplyToDerivedTypes` makes `ContentPage` and other Page subclasses pick up this
            // style; otherwise it would match only the exact Page type.
            var pageStyle = new Style(typeof(Page)) { ApplyToDerivedTypes = true };

            pageStyle.Setters.Add(new Setter
            {
                Property = global::Microsoft.Maui.Controls.PlatformConfiguration.iOSSpecific.Page.UseSafeAreaProperty,
                Value = false,
            });
            // iOS safe-area handling is turned off above, and insets come from this padding
            // instead. As a dynamic resource, the padding updates whenever `PageSafeAreaPadding`
            // is replaced.
            pageStyle.Setters.Add(new Setter { Property = Page.PaddingProperty, Value = new DynamicResource("PageSafeAreaPadding") });
            pageStyle.Setters.Add(new Setter
            {
                Property = VisualElement.BackgroundColorProperty,
                Value = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension {
                    Light = (Color)__root.Resources["White"],
                    Dark = (Color)__root.Resources["Black"],
                }),
            });
            return pageStyle;
        }

        internal Style adah()
        {
            var borderStyle = new Style(typeof(Border));

            borderStyle.Setters.Add(new Setter
            {
                Property = Border.StrokeProperty,
                Value = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension {
                    Light = (Color)__root.Resources["Gray200"],
                    Dark = (Color)__root.Resources["Gray500"],
                }),
            });
            // A plain Rectangle stroke shape gives the border square corners.
            borderStyle.Setters.Add(new Setter { Property = Border.StrokeShapeProperty, Value = new global::Microsoft.Maui.Controls.Shapes.Rectangle() });
            borderStyle.Setters.Add(new Setter { Property = View.MarginProperty, Value = new Microsoft.Maui.Thickness(0d) });
            borderStyle.Setters.Add(new Setter { Property = Border.StrokeThicknessProperty, Value = 1d });
            return borderStyle;
        }
    }
}
