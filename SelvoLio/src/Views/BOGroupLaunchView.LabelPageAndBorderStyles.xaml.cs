/*
 * Builds three MAUI styles in code: one for labels, one for pages and one for borders. Each method
 * reads its colors from this page's Resources by key and pairs a light and a dark color with
 * AppThemeBindings, so the colors follow the app theme. Those keys must already be in Resources,
 * because a missing key or a non-Color value fails at the indexer or cast.
 */
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Internals;
using Microsoft.Maui.Graphics;

namespace SelvoLio.Views;

public partial class BOGroupLaunchView : ContentPage
{
    /// <summary>
    /// The caller supplies fontSizeNormal, which is passed to the font size setter unchecked.
    /// </summary>
    private Style CreateLabelStyle(double fontSizeNormal)
    {
        var labelStyle = new Style(typeof(Label));

        labelStyle.Setters.Add(new Setter
        {
            Property = Label.TextColorProperty,
            Value = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension {
                Light = (Color)this.Resources["Gray900"],
                Dark = (Color)this.Resources["White"]
            })
        });
        labelStyle.Setters.Add(new Setter { Property = Label.FontFamilyProperty, Value = "OpenSansRegular" });
        labelStyle.Setters.Add(new Setter { Property = Label.PaddingProperty, Value = new Thickness(0d) });
        labelStyle.Setters.Add(new Setter { Property = View.MarginProperty, Value = new Thickness(0d) });
        labelStyle.Setters.Add(new Setter { Property = Label.FontSizeProperty, Value = fontSizeNormal });

        // VisualStateManager only switches among states in a group named CommonStates. Normal has
        // no setters, so the base text color applies; Disabled replaces it with the lighter or
        // darker gray.
        var commonStates = new VisualStateGroup { Name = "CommonStates" };
        commonStates.States.Add(new VisualState { Name = "Normal" });

        var disabledState = new VisualState { Name = "Disabled" };
        disabledState.Setters.Add(new Setter
        {
            Property = Label.TextColorProperty,
            Value = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension {
                Light = (Color)this.Resources["Gray300"],
                Dark = (Color)this.Resources["Gray600"]
            })
        });
        commonStates.States.Add(disabledState);

        var stateGroups = new VisualStateGroupList();
        stateGroups.Add(commonStates);
        // Attaching the group list through a setter gives every label using this style the Normal
        // and Disabled states.
        labelStyle.Setters.Add(new Setter { Property = VisualStateManager.VisualStateGroupsProperty, Value = stateGroups });

        return labelStyle;
    }

    private Style CreatePageStyle()
    {
        var pageStyle = new Style(typeof(Page));
        // Without ApplyToDerivedTypes, the style would not reach subclasses such as ContentPage.
        pageStyle.ApplyToDerivedTypes = true;

        // The iOS safe area is turned off here, so the padding below has to supply the inset.
        pageStyle.Setters.Add(new Setter
        {
            Property = Microsoft.Maui.Controls.PlatformConfiguration.iOSSpecific.Page.UseSafeAreaProperty,
            Value = false
        });
        // Because this is a DynamicResource, padding updates when PageSafeAreaPadding changes.
        pageStyle.Setters.Add(new Setter
        {
            Property = Page.PaddingProperty,
            Value = new DynamicResource("PageSafeAreaPadding")
        });
        pageStyle.Setters.Add(new Setter
        {
            Property = VisualElement.BackgroundColorProperty,
            Value = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension {
                Light = (Color)this.Resources["White"],
                Dark = (Color)this.Resources["Black"]
            })
        });

        return pageStyle;
    }

    private Style CreateBackgroundBorderStyle()
    {
        var backgroundBorder = new Style(typeof(Border));

        backgroundBorder.Setters.Add(new Setter
        {
            Property = Border.StrokeProperty,
            Value = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension {
                Light = (Color)this.Resources["Gray200"],
                Dark = (Color)this.Resources["Gray500"]
            })
        });
        // A Rectangle stroke shape draws square corners around the border.
        backgroundBorder.Setters.Add(new Setter
        {
            Property = Border.StrokeShapeProperty,
            Value = new Microsoft.Maui.Controls.Shapes.Rectangle()
        });
        backgroundBorder.Setters.Add(new Setter { Property = View.MarginProperty, Value = new Thickness(0d) });
        backgroundBorder.Setters.Add(new Setter { Property = Border.StrokeThicknessProperty, Value = 1d });

        return backgroundBorder;
    }
}
