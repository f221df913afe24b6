/*
 * Builds two styles in code for this page, one for labels and one for pages, from colours held in
 * the page's Resources. Each method returns a new Style and attaches it nowhere, so the caller
 * must apply or register it.
 */
using Newtonsoft.Json;

namespace SelvoLio.Views;

using System.Diagnostics.CodeAnalysis;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Internals;
using Microsoft.Maui.Controls.Xaml;
using Font = Microsoft.Maui.Graphics.Font;
using SizeF = Microsoft.Maui.Graphics.SizeF;

public partial class ProductMenuImportView : ContentPage
{
    /// <summary>
    /// The given font size becomes the label's FontSize. Both colour pairs are read from Resources
    /// by key when this method runs, so those keys must already exist.
    /// </summary>
    private Style CreateLabelStyle(double fontSizeNormal)
    {
        var labelStyle = new Style(typeof(Label));

        labelStyle.Setters.Add(new Setter
        {
            Property = Label.TextColorProperty,
            Value = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension { Light = Resources["Gray900"], Dark = Resources["White"] })
        });
        labelStyle.Setters.Add(new Setter { Property = Label.FontFamilyProperty, Value = "OpenSansRegular" });
        labelStyle.Setters.Add(new Setter { Property = Label.PaddingProperty, Value = new Thickness(0) });
        labelStyle.Setters.Add(new Setter { Property = View.MarginProperty, Value = new Thickness(0) });
        labelStyle.Setters.Add(new Setter { Property = Label.FontSizeProperty, Value = fontSizeNormal });

        // Normal has no setters, so an enabled label keeps the style's base text colour. Only
        // Disabled swaps the colour pair.
        var commonStates = new VisualStateGroup { Name = "CommonStates" };
        commonStates.States.Add(new VisualState { Name = "Normal" });

        var disabledState = new VisualState { Name = "Disabled" };
        disabledState.Setters.Add(new Setter
        {
            Property = Label.TextColorProperty,
            Value = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension { Light = Resources["Gray300"], Dark = Resources["Gray600"] })
        });
        commonStates.States.Add(disabledState);

        var stateGroups = new VisualStateGroupList { commonStates };
        // The state groups are set through a setter so that each label using this style gets them.
        labelStyle.Setters.Add(new Setter { Property = VisualStateManager.VisualStateGroupsProperty, Value = stateGroups });

        return labelStyle;
    }

    private Style CreatePageStyle()
    {
        // Applying to derived types lets the style reach ContentPage subclasses, not only plain
        // Page.
        var pageStyle = new Style(typeof(Page)) { ApplyToDerivedTypes = true };

        // The iOS safe area is turned off; the padding below, a dynamic resource, follows later
        // changes to that key instead.
        pageStyle.Setters.Add(new Setter
        {
            Property = Microsoft.Maui.Controls.PlatformConfiguration.iOSSpecific.Page.UseSafeAreaProperty,
            Value = false
        });
        pageStyle.Setters.Add(new Setter
        {
            Property = Page.PaddingProperty,
            Value = new DynamicResource("PageSafeAreaPadding")
        });
        pageStyle.Setters.Add(new Setter
        {
            Property = VisualElement.BackgroundColorProperty,
            Value = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension { Light = Resources["White"], Dark = Resources["Black"] })
        });

        return pageStyle;
    }
}
