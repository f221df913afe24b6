/*
 * Builds, in code, the styles the cash counter page uses: a plain page grid, a header grid layered
 * on a shared header style, and a label style with a disabled look. Colors are read from the root
 * page's resource dictionary and switch between light and dark theme values. Header spacing stays
 * linked to dynamic resources. Each method returns a new Style, so the root resources must already
 * hold the keys it reads when it is called.
 */
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Internals;
using Microsoft.Maui.Graphics;

namespace SelvoLio.Views;

public partial class CashCounterView : ContentPage
{
    private sealed partial class StyleFactory
    {
        internal object CreatePageGridStyle()
        {
            Style style = new Style(typeof(Grid));
            style.Setters.Add(new Setter
            {
                Property = VisualElement.BackgroundColorProperty,
                Value = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension {
                    // Both lookups run when the method is called; each key must exist in the root
                    // resources and hold a Color, or the cast throws.
                    Light = (Color)__root.Resources["Gray025"],
                    Dark = (Color)__root.Resources["Gray600"]
                })
            });
            style.Setters.Add(new Setter
            {
                Property = View.MarginProperty,
                Value = new Thickness(0.0)
            });
            style.Setters.Add(new Setter
            {
                Property = Microsoft.Maui.Controls.Layout.PaddingProperty,
                Value = new Thickness(0.0)
            });
            return style;
        }

        internal object CreateHeaderGridStyle()
        {
            // BasedOn inherits the setters of the shared HeaderGridStyle, and the two setters
            // below override only margin and padding.
            Style style = new Style(typeof(Grid))
            {
                BasedOn = (Style)__root.Resources["HeaderGridStyle"]
            };
            style.Setters.Add(new Setter
            {
                Property = View.MarginProperty,
                Value = new DynamicResource("PageHeaderSafeAreaMargin")
            });
            style.Setters.Add(new Setter
            {
                Property = Microsoft.Maui.Controls.Layout.PaddingProperty,
                Value = new DynamicResource("PageHeaderSafeAreaPadding")
            });
            return style;
        }

        internal Style CreateLabelStyle()
        {
            Style style = new Style(typeof(Label));
            style.Setters.Add(new Setter
            {
                Property = Label.TextColorProperty,
                Value = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension {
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
                Value = new Thickness(0.0)
            });
            style.Setters.Add(new Setter
            {
                Property = View.MarginProperty,
                Value = new Thickness(0.0)
            });
            style.Setters.Add(new Setter
            {
                Property = Label.FontSizeProperty,
                Value = double3
            });

            // Normal has no setters, so returning to it drops the disabled color and the label
            // shows the themed text color set above.
            VisualState normalState = new VisualState { Name = "Normal" };
            VisualState disabledState = new VisualState { Name = "Disabled" };
            disabledState.Setters.Add(new Setter
            {
                Property = Label.TextColorProperty,
                Value = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension {
                    Light = (Color)__root.Resources["Gray300"],
                    Dark = (Color)__root.Resources["Gray600"]
                })
            });

            // The group is named CommonStates so the visual state manager can switch between these
            // states itself as the label's IsEnabled changes.
            VisualStateGroup commonStates = new VisualStateGroup { Name = "CommonStates" };
            commonStates.States.Add(normalState);
            commonStates.States.Add(disabledState);

            VisualStateGroupList visualStateGroups = new VisualStateGroupList();
            visualStateGroups.Add(commonStates);

            // Putting the state groups in a setter gives every label using this style the disabled
            // color without any per-label markup.
            style.Setters.Add(new Setter
            {
                Property = VisualStateManager.VisualStateGroupsProperty,
                Value = visualStateGroups
            });
            return style;
        }
    }
}
