using System.Runtime.CompilerServices;


using RenriLia.Plus.ApiClient;


using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.Messaging;

using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Devices;
using Microsoft.Maui.Graphics;

#if WINDOWS
using WinRT;
#endif

namespace SelvoLio.Views;

public partial class CreditCartTransactionFormDialog : ContentPage
{
    /// <summary>
    /// Builds the header label style. It places the label in row 0, column 1 of the parent Grid, so
    /// the header cell must exist at that position.
    /// </summary>
    private Style CreateTitleLabelStyle()
    {
        var style = new Style(typeof(Label));
        style.Setters.Add(new Setter { Property = Label.FontFamilyProperty, Value = "OpenSansRegular" });
        style.Setters.Add(new Setter { Property = Grid.RowProperty, Value = 0 });
        style.Setters.Add(new Setter { Property = Grid.ColumnProperty, Value = 1 });
        style.Setters.Add(new Setter { Property = Label.FontAttributesProperty, Value = FontAttributes.Bold });
        style.Setters.Add(new Setter { Property = Label.VerticalTextAlignmentProperty, Value = TextAlignment.Center });
        // The font size is chosen once, when the style is built. It does not change while the app
        // runs. Phones get FontSizeNormal and every other idiom gets FontSizeMedium.
        style.Setters.Add(new Setter
        {
            Property = Label.FontSizeProperty,
            Value = DeviceInfo.Idiom == DeviceIdiom.Phone
                ? (double)Resources["FontSizeNormal"]
                : (double)Resources["FontSizeMedium"]
        });
        return style;
    }

    private Style CreateTextLabelStyle()
    {
        var style = new Style(typeof(Label));
        style.Setters.Add(new Setter
        {
            Property = Label.TextColorProperty,
            Value = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension { Light = (Color)Resources["Gray900"], Dark = (Color)Resources["White"] })
        });
        style.Setters.Add(new Setter { Property = Label.FontFamilyProperty, Value = "OpenSansRegular" });
        style.Setters.Add(new Setter { Property = Label.PaddingProperty, Value = new Thickness(0d) });
        style.Setters.Add(new Setter { Property = View.MarginProperty, Value = new Thickness(0d) });
        style.Setters.Add(new Setter { Property = Label.FontSizeProperty, Value = (double)Resources["FontSizeNormal"] });

        // The group must be named "CommonStates" and the states "Normal" and "Disabled". The
        // VisualStateManager applies these by name when IsEnabled changes.
        var commonStates = new VisualStateGroup { Name = "CommonStates" };
        // The empty Normal state makes the Setters from the style come back when the label is
        // enabled again.
        commonStates.States.Add(new VisualState { Name = "Normal" });

        var disabledState = new VisualState { Name = "Disabled" };
        disabledState.Setters.Add(new Setter
        {
            Property = Label.TextColorProperty,
            Value = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension { Light = (Color)Resources["Gray300"], Dark = (Color)Resources["Gray600"] })
        });
        commonStates.States.Add(disabledState);

        var visualStateGroups = new VisualStateGroupList();
        visualStateGroups.Add(commonStates);
        style.Setters.Add(new Setter { Property = VisualStateManager.VisualStateGroupsProperty, Value = visualStateGroups });
        return style;
    }
}
