/*
 * Builds the settings page around an injected view model and offers two helpers that assemble
 * Label and Page styles in code. The constructor sets the binding context and then notifies the
 * view model. Both helpers read theme colours from this page's Resources by key and pair a light
 * and a dark value for each colour.
 */
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Internals;
using Microsoft.Maui.Graphics;
using SelvoLio.ViewModels;

namespace SelvoLio.Views;

public partial class TimeTrackerConfigSettingsView : ContentPage
{
    public TimeTrackerConfigSettingsView(TimeTrackerConfigSettingsViewModel viewModel)
    {
        // InitializeComponent must run before binding so that the XAML-built elements exist to
        // receive the context, and Loaded runs last so that whatever it sets reaches live
        // bindings.
        InitializeComponent();
        BindingContext = viewModel;
        viewModel.Loaded();
    }

    private Style CreateLabelStyle(double fontSizeNormal)
    {
        var style = new Style(typeof(Label));

        style.Setters.Add(new Setter
        {
            Property = Label.TextColorProperty,
            Value = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension {
                // Each colour is read from this page's Resources by key, and a key that does not
                // resolve there makes the indexer throw while the style is being built.
                Light = (Color)Resources["Gray900"],
                Dark = (Color)Resources["White"]
            })
        });
        style.Setters.Add(new Setter { Property = Label.FontFamilyProperty, Value = "OpenSansRegular" });
        style.Setters.Add(new Setter { Property = Label.PaddingProperty, Value = new Thickness(0d) });
        style.Setters.Add(new Setter { Property = View.MarginProperty, Value = new Thickness(0d) });
        style.Setters.Add(new Setter { Property = Label.FontSizeProperty, Value = fontSizeNormal });

        var commonStates = new VisualStateGroup { Name = "CommonStates" };
        // The empty Normal state lets a label go back to the style's base colour after it leaves
        // Disabled.
        commonStates.States.Add(new VisualState { Name = "Normal" });

        var disabled = new VisualState { Name = "Disabled" };
        disabled.Setters.Add(new Setter
        {
            Property = Label.TextColorProperty,
            Value = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension {
                Light = (Color)Resources["Gray300"],
                Dark = (Color)Resources["Gray600"]
            })
        });
        commonStates.States.Add(disabled);

        var stateGroups = new VisualStateGroupList();
        stateGroups.Add(commonStates);
        style.Setters.Add(new Setter { Property = VisualStateManager.VisualStateGroupsProperty, Value = stateGroups });

        return style;
    }

    private Style CreatePageStyle()
    {
        // ApplyToDerivedTypes makes the style match ContentPage and other Page subclasses, not
        // only Page itself.
        var style = new Style(typeof(Page)) { ApplyToDerivedTypes = true };

        style.Setters.Add(new Setter
        {
            Property = Microsoft.Maui.Controls.PlatformConfiguration.iOSSpecific.Page.UseSafeAreaProperty,
            Value = false
        });
        // With the iOS safe area turned off, padding comes from the PageSafeAreaPadding resource,
        // looked up dynamically so that later changes to it update the page.
        style.Setters.Add(new Setter
        {
            Property = Page.PaddingProperty,
            Value = new DynamicResource("PageSafeAreaPadding")
        });
        style.Setters.Add(new Setter
        {
            Property = VisualElement.BackgroundColorProperty,
            Value = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension {
                Light = (Color)Resources["White"],
                Dark = (Color)Resources["Black"]
            })
        });

        return style;
    }
}
