/*
 * Builds the label and page styles in code, with colors that follow the light or dark app theme.
 * Both style methods read color entries from the page's Resources, so those keys must be present
 * and hold Color values before either is called, or the lookup or cast throws. CreateThemeBinding
 * pairs each light and dark color into a single binding.
 */
using System.Threading.Channels;
using Microsoft.Maui.Controls.Internals;
using Microsoft.Maui.Controls.Xaml;
using iOSPage = Microsoft.Maui.Controls.PlatformConfiguration.iOSSpecific.Page;

namespace SelvoLio.Views;

public partial class ScanCounterView : ContentPage
{
    private Style CreateLabelStyle(double fontSizeNormal)
    {
        var labelStyle = new Style(typeof(Label));

        labelStyle.Setters.Add(new Setter
        {
            Property = Label.TextColorProperty,
            Value = CreateThemeBinding((Color)Resources["Gray900"], (Color)Resources["White"])
        });
        labelStyle.Setters.Add(new Setter { Property = Label.FontFamilyProperty, Value = "OpenSansRegular" });
        labelStyle.Setters.Add(new Setter { Property = Label.PaddingProperty, Value = new Thickness(0d) });
        labelStyle.Setters.Add(new Setter { Property = View.MarginProperty, Value = new Thickness(0d) });
        labelStyle.Setters.Add(new Setter { Property = Label.FontSizeProperty, Value = fontSizeNormal });

        var commonStates = new VisualStateGroup { Name = "CommonStates" };
        // The Normal state has no setters, so a label leaving Disabled falls back to the style's
        // own text color.
        commonStates.States.Add(new VisualState { Name = "Normal" });

        var disabledState = new VisualState { Name = "Disabled" };
        disabledState.Setters.Add(new Setter
        {
            Property = Label.TextColorProperty,
            Value = CreateThemeBinding((Color)Resources["Gray300"], (Color)Resources["Gray600"])
        });
        commonStates.States.Add(disabledState);

        var visualStateGroups = new VisualStateGroupList();
        visualStateGroups.Add(commonStates);

        labelStyle.Setters.Add(new Setter
        {
            Property = VisualStateManager.VisualStateGroupsProperty,
            Value = visualStateGroups
        });

        return labelStyle;
    }

    private Style CreatePageStyle()
    {
        // ApplyToDerivedTypes lets the style reach ContentPage and other Page subclasses, not only
        // Page itself.
        var pageStyle = new Style(typeof(Page))
        {
            ApplyToDerivedTypes = true
        };

        // The iOS safe-area inset is turned off so that padding comes from the PageSafeAreaPadding
        // resource instead. As a dynamic resource, it is looked up by key and updates when that
        // entry changes.
        pageStyle.Setters.Add(new Setter { Property = iOSPage.UseSafeAreaProperty, Value = false });
        pageStyle.Setters.Add(new Setter
        {
            Property = Page.PaddingProperty,
            Value = new DynamicResource("PageSafeAreaPadding")
        });
        pageStyle.Setters.Add(new Setter
        {
            Property = VisualElement.BackgroundColorProperty,
            Value = CreateThemeBinding((Color)Resources["White"], (Color)Resources["Black"])
        });

        return pageStyle;
    }

    private static BindingBase CreateThemeBinding(Color light, Color dark)
    {
        // Light is used under the light theme and Dark under the dark theme.
        var extension = new AppThemeBindingExtension { Light = light, Dark = dark };
        return AppThemeBindings.Create(extension);
    }
}
