/*
 * Builds three MAUI styles in code, for labels, pages and borders, with each method creating a
 * fresh Style, adding property setters and returning it to the caller. Theme-dependent colours
 * come from keyed entries in __root.Resources, so those keys must exist before any method runs.
 * The label style also carries a visual state group that changes the text colour when a label is
 * disabled.
 */
using System.ComponentModel;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Shapes;
using Microsoft.Maui.Graphics;

namespace SelvoLio.Views;

public partial class TechnicalLogsView : ContentPage
{
    private sealed partial class StyleFactory
    {
        /// <summary>
        /// Text colour follows the light or dark theme, padding and margin are zero, and the font
        /// size comes from double0.
        /// </summary>
        internal Style CreateLabelStyle()
        {
            var style = new Style(typeof(Label));

            style.Setters.Add(new Setter
            {
                Property = Label.TextColorProperty,
                Value = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension {
                    // The resource indexer throws if a key is missing, and the cast fails if the
                    // stored value is not a Color.
                    Light = (Color)__root.Resources["Gray900"],
                    Dark = (Color)__root.Resources["White"]
                })
            });
            style.Setters.Add(new Setter
            {
                Property = Label.FontFamilyProperty,
                Value = "OpenSansRegular"
            });
            style.Setters.Add(new Setter
            {
                Property = Label.PaddingProperty,
                Value = new Thickness(0d)
            });
            style.Setters.Add(new Setter
            {
                Property = View.MarginProperty,
                Value = new Thickness(0d)
            });
            style.Setters.Add(new Setter
            {
                Property = Label.FontSizeProperty,
                Value = double0
            });

            // Normal has no setters, so leaving Disabled returns the text colour to the style's
            // base theme binding.
            var normalState = new VisualState { Name = "Normal" };
            var disabledState = new VisualState { Name = "Disabled" };
            disabledState.Setters.Add(new Setter
            {
                Property = Label.TextColorProperty,
                Value = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension {
                    Light = (Color)__root.Resources["Gray300"],
                    Dark = (Color)__root.Resources["Gray600"]
                })
            });

            // The names must be "CommonStates", "Normal" and "Disabled", because
            // VisualStateManager switches to these by name when IsEnabled changes.
            var commonStates = new VisualStateGroup { Name = "CommonStates" };
            commonStates.States.Add(normalState);
            commonStates.States.Add(disabledState);

            var stateGroups = new VisualStateGroupList();
            stateGroups.Add(commonStates);

            // The state groups are attached through a setter, so every label styled this way gets
            // the disabled colouring without its own markup.
            style.Setters.Add(new Setter
            {
                Property = VisualStateManager.VisualStateGroupsProperty,
                Value = stateGroups
            });

            return style;
        }

        internal Style CreatePageStyle()
        {
            // Without ApplyToDerivedTypes the style would match only the exact Page type, not
            // subclasses such as ContentPage.
            var style = new Style(typeof(Page))
            {
                ApplyToDerivedTypes = true
            };

            // Turning off the iOS safe area lets the dynamic PageSafeAreaPadding resource control
            // insets instead.
            style.Setters.Add(new Setter
            {
                Property = Microsoft.Maui.Controls.PlatformConfiguration.iOSSpecific.Page.UseSafeAreaProperty,
                Value = false
            });
            style.Setters.Add(new Setter
            {
                Property = Page.PaddingProperty,
                Value = new Microsoft.Maui.Controls.Internals.DynamicResource("PageSafeAreaPadding")
            });
            style.Setters.Add(new Setter
            {
                Property = VisualElement.BackgroundColorProperty,
                Value = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension {
                    Light = (Color)__root.Resources["White"],
                    Dark = (Color)__root.Resources["Black"]
                })
            });

            return style;
        }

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
            // The converter parses "Rectangle" into a shape, and the `as IShape` cast yields null
            // if the result is not an IShape.
            style.Setters.Add(new Setter
            {
                Property = Border.StrokeShapeProperty,
                Value = ((TypeConverter)new StrokeShapeTypeConverter()).ConvertFromInvariantString("Rectangle") as IShape
            });
            style.Setters.Add(new Setter
            {
                Property = View.MarginProperty,
                Value = new Thickness(0d)
            });
            style.Setters.Add(new Setter
            {
                Property = Border.StrokeThicknessProperty,
                Value = 1d
            });

            return style;
        }
    }
}
