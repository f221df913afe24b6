/*
 * Builds two MAUI styles in code for this page: a flat button style whose text color and pressed
 * colors follow the light or dark app theme, and a Grid style with a themed background and no
 * margin or padding. Both methods read named colors from __root.Resources, so those keys must hold
 * Color values before either method runs, or the lookup or cast fails. Each call returns a new
 * Style typed as object.
 */
namespace SelvoLio.Views;

using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;

public partial class DeviceInfoView : ContentPage
{
    private sealed partial class StyleFactory
    {
        /// <summary>
        /// The returned object is a Style targeting Button, so callers must cast it before
        /// assigning it to a button.
        /// </summary>
        internal object CreateDefaultRippleButtonStyle()
        {
            Style defaultRippleButton = new Style(typeof(Button));
            defaultRippleButton.Setters.Add(new Setter { Property = Button.CornerRadiusProperty, Value = 8 });
            defaultRippleButton.Setters.Add(new Setter { Property = Button.BorderWidthProperty, Value = 0.0 });
            // Thickness(0.0, 10.0) sets horizontal padding to 0 and vertical padding to 10, so the
            // top and bottom are padded and the sides are not.
            defaultRippleButton.Setters.Add(new Setter { Property = Button.PaddingProperty, Value = new Thickness(0.0, 10.0) });
            defaultRippleButton.Setters.Add(new Setter { Property = View.MarginProperty, Value = new Thickness(0.0) });
            // A transparent base background leaves the Pressed state's Ripple color as the only
            // fill the button ever shows.
            defaultRippleButton.Setters.Add(new Setter { Property = VisualElement.BackgroundColorProperty, Value = Colors.Transparent });
            defaultRippleButton.Setters.Add(new Setter
            {
                Property = Button.TextColorProperty,
                Value = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension {
                    // The colors are read from the resources once, while the style is being built,
                    // and are not looked up again later.
                    Light = (Color)__root.Resources["Gray900"],
                    Dark = (Color)__root.Resources["White"]
                })
            });

            // The group and state names must match the ones the VisualStateManager uses for
            // buttons, or these states never apply.
            VisualStateGroup commonStates = new VisualStateGroup { Name = "CommonStates" };

            VisualState normal = new VisualState { Name = "Normal" };
            normal.Setters.Add(new Setter { Property = VisualElement.OpacityProperty, Value = 1.0 });
            commonStates.States.Add(normal);

            VisualState disabled = new VisualState { Name = "Disabled" };
            disabled.Setters.Add(new Setter { Property = VisualElement.BackgroundColorProperty, Value = Colors.Transparent });
            // A disabled button keeps its transparent background and is drawn at a quarter of full
            // opacity.
            disabled.Setters.Add(new Setter { Property = VisualElement.OpacityProperty, Value = 0.25 });
            commonStates.States.Add(disabled);

            VisualState pressed = new VisualState { Name = "Pressed" };
            pressed.Setters.Add(new Setter { Property = VisualElement.OpacityProperty, Value = 1.0 });
            pressed.Setters.Add(new Setter
            {
                Property = Button.TextColorProperty,
                Value = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension {
                    Light = (Color)__root.Resources["Gray950"],
                    Dark = (Color)__root.Resources["Gray200"]
                })
            });
            pressed.Setters.Add(new Setter
            {
                Property = VisualElement.BackgroundColorProperty,
                Value = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension {
                    // Both themes use the same Ripple resource, so the pressed background does not
                    // change with the theme.
                    Light = (Color)__root.Resources["Ripple"],
                    Dark = (Color)__root.Resources["Ripple"]
                })
            });
            commonStates.States.Add(pressed);

            VisualStateGroupList visualStateGroups = new VisualStateGroupList();
            visualStateGroups.Add(commonStates);
            // The group list is applied through a style setter, so every button that uses this
            // style gets these states. A new list is built on each call.
            defaultRippleButton.Setters.Add(new Setter { Property = VisualStateManager.VisualStateGroupsProperty, Value = visualStateGroups });
            return defaultRippleButton;
        }

        internal object CreateDefaultViewGroupStyle()
        {
            Style defaultViewGroup = new Style(typeof(Grid));
            defaultViewGroup.Setters.Add(new Setter
            {
                Property = VisualElement.BackgroundColorProperty,
                Value = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension {
                    Light = (Color)__root.Resources["Gray025"],
                    Dark = (Color)__root.Resources["Gray600"]
                })
            });
            defaultViewGroup.Setters.Add(new Setter { Property = View.MarginProperty, Value = new Thickness(0.0) });
            // Zero padding lets the grid's children reach its edges.
            defaultViewGroup.Setters.Add(new Setter { Property = Microsoft.Maui.Controls.Layout.PaddingProperty, Value = new Thickness(0.0) });
            return defaultViewGroup;
        }
    }
}
