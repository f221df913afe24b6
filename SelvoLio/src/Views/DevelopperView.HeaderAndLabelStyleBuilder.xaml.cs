/*
 * Builds three MAUI styles in code, a themed page grid, a safe-area header grid and a themed
 * label, all drawing values from the resources of __root. Those resources must already be loaded
 * before any of the methods is called, since each one reads them immediately. Each call returns a
 * new Style instance, so callers can register or apply it without sharing setters between calls.
 */
#pragma warning disable

using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;

namespace SelvoLio.Views;

public partial class DevelopperView : global::Microsoft.Maui.Controls.ContentPage
{
    private sealed partial class bos
    {
        /// <summary>
        /// Gives a Grid a light or dark background and removes all outer margin and inner padding,
        /// so the grid fills the page edge to edge.
        /// </summary>
        internal object CreatePageGridStyle()
        {
            Style gridStyle = new Style(typeof(Grid));
            gridStyle.Setters.Add(new Setter
            {
                Property = VisualElement.BackgroundColorProperty,
                Value = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension {
                    // Both colors are read and cast now, so the style keeps these values even if
                    // the resource entries are later replaced.
                    Light = (Color)__root.Resources["Gray025"],
                    Dark = (Color)__root.Resources["Gray600"]
                })
            });
            gridStyle.Setters.Add(new Setter { Property = View.MarginProperty, Value = new Thickness(0.0) });
            gridStyle.Setters.Add(new Setter { Property = Microsoft.Maui.Controls.Layout.PaddingProperty, Value = new Thickness(0.0) });
            return gridStyle;
        }

        internal object CreateSafeAreaHeaderGridStyle()
        {
            Style headerStyle = new Style(typeof(Grid));
            // Inherits every setter of HeaderGridStyle, which must target Grid or a base type of
            // it; the two setters below then override its margin and padding.
            headerStyle.BasedOn = (Style)__root.Resources["HeaderGridStyle"];
            headerStyle.Setters.Add(new Setter
            {
                Property = View.MarginProperty,
                Value = new global::Microsoft.Maui.Controls.Internals.DynamicResource("PageHeaderSafeAreaMargin")
            });
            // DynamicResource defers the lookup until the style is applied and follows later
            // changes to the key, unlike the eagerly cast colors.
            headerStyle.Setters.Add(new Setter
            {
                Property = Microsoft.Maui.Controls.Layout.PaddingProperty,
                Value = new global::Microsoft.Maui.Controls.Internals.DynamicResource("PageHeaderSafeAreaPadding")
            });
            return headerStyle;
        }

        /// <summary>
        /// Themed label text with a fixed font and no spacing around it.
        /// </summary>
        internal Style CreateLabelLightStyle()
        {
            Style LabelLight = new Style(typeof(Label));
            LabelLight.Setters.Add(new Setter
            {
                Property = Label.TextColorProperty,
                Value = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension {
                    Light = (Color)__root.Resources["Gray900"],
                    Dark = (Color)__root.Resources["White"]
                })
            });
            LabelLight.Setters.Add(new Setter { Property = Label.FontFamilyProperty, Value = "OpenSansRegular" });
            LabelLight.Setters.Add(new Setter { Property = Label.PaddingProperty, Value = new Thickness(0.0) });
            LabelLight.Setters.Add(new Setter { Property = View.MarginProperty, Value = new Thickness(0.0) });
            LabelLight.Setters.Add(new Setter { Property = Label.FontSizeProperty, Value = double0 });

            // Normal has no setters, so returning to it restores the style's own text color.
            VisualStateGroup commonStates = new VisualStateGroup { Name = "CommonStates" };
            commonStates.States.Add(new VisualState { Name = "Normal" });
            // Applies while the label is disabled, switching to a dimmer themed text color.
            VisualState disabledState = new VisualState { Name = "Disabled" };
            disabledState.Setters.Add(new Setter
            {
                Property = Label.TextColorProperty,
                Value = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension {
                    Light = (Color)__root.Resources["Gray300"],
                    Dark = (Color)__root.Resources["Gray600"]
                })
            });
            commonStates.States.Add(disabledState);
            VisualStateGroupList stateGroups = new VisualStateGroupList();
            stateGroups.Add(commonStates);
            LabelLight.Setters.Add(new Setter { Property = VisualStateManager.VisualStateGroupsProperty, Value = stateGroups });
            return LabelLight;
        }
    }
}
#pragma warning restore
