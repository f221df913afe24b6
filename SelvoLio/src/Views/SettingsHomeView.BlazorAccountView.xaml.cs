using Brimera.ZalneRex.Agent.Contracts;
using Brimera.CarreWebComponents.BackOffice;
using Brimera.Objects.ApiClient;
using RenriLia.Kiosk;
using RenriLia.Plus.ApiClient;
using Microsoft.AspNetCore.Components;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;
using MudBlazor;

namespace SelvoLio.Views;

public partial class SettingsHomeView : ContentPage
{
    public SettingsHomeView()
    {
        // Loading the XAML first fills the page's Resources, which the style builders read by key;
        // assigning Content afterwards replaces any content the XAML declared, so the page shows
        // only the Blazor view.
        this.LoadFromXaml(typeof(SettingsHomeView));
        // The page's visible content is a Blazor host whose root component is
        // AccountManagementView, with Debug switched off.
        Content = new Brimera.Blazor.Core.BrimeraBlazorView
        {
            Debug = false,
            RootComponent = new BrimeraComponentModel
            {
                ComponentType = typeof(AccountManagementView)
            }
        };
    }

    /// <summary>
    /// Builds a Grid style that zeroes margin, padding and both spacings so child cells sit flush;
    /// it is static because, unlike the label builders, it reads no page resources.
    /// </summary>
    private static Style CreateGridStyle()
    {
        var style = new Style(typeof(Grid));
        style.Setters.Add(new Setter { Property = View.MarginProperty, Value = new Thickness(0) });
        style.Setters.Add(new Setter { Property = Microsoft.Maui.Controls.Layout.PaddingProperty, Value = new Thickness(0) });
        style.Setters.Add(new Setter { Property = Grid.ColumnSpacingProperty, Value = 0d });
        style.Setters.Add(new Setter { Property = Grid.RowSpacingProperty, Value = 0d });
        return style;
    }

    private Style CreateLabelStyle()
    {
        var style = new Style(typeof(Label));
        style.Setters.Add(new Setter { Property = Label.FontFamilyProperty, Value = "OpenSansRegular" });
        style.Setters.Add(new Setter { Property = View.HorizontalOptionsProperty, Value = LayoutOptions.Center });
        style.Setters.Add(new Setter { Property = Label.HorizontalTextAlignmentProperty, Value = TextAlignment.Center });
        style.Setters.Add(new Setter { Property = Label.VerticalTextAlignmentProperty, Value = TextAlignment.Start });

        // The Resources indexer throws if a key is missing, and the cast fails if the entry is not
        // a Color, so these calls need the loaded XAML.
        var gray900 = (Microsoft.Maui.Graphics.Color)Resources["Gray900"];
        var white = (Microsoft.Maui.Graphics.Color)Resources["White"];
        // The text color follows the app theme: Gray900 in light mode, White in dark mode.
        style.Setters.Add(new Setter
        {
            Property = Label.TextColorProperty,
            Value = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension { Light = gray900, Dark = white })
        });
        return style;
    }

    private Style CreateTitleLabelStyle()
    {
        var style = new Style(typeof(Label));
        style.Setters.Add(new Setter { Property = Label.FontFamilyProperty, Value = "NunitoRegular" });

        var gray900 = (Microsoft.Maui.Graphics.Color)Resources["Gray900"];
        var white = (Microsoft.Maui.Graphics.Color)Resources["White"];
        style.Setters.Add(new Setter
        {
            Property = Label.TextColorProperty,
            Value = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension { Light = gray900, Dark = white })
        });
        style.Setters.Add(new Setter { Property = Label.FontAttributesProperty, Value = FontAttributes.Bold });
        style.Setters.Add(new Setter { Property = Label.HorizontalTextAlignmentProperty, Value = TextAlignment.Center });
        style.Setters.Add(new Setter { Property = Label.VerticalTextAlignmentProperty, Value = TextAlignment.Center });

        // Both font sizes must be stored as doubles in Resources, or the unboxing casts throw.
        var fontSizeLarge = (double)Resources["FontSizeLarge"];
        var fontSizeMedium = (double)Resources["FontSizeMedium"];
        style.Setters.Add(new Setter
        {
            Property = Label.FontSizeProperty,
            Value = (double)new OnIdiom<double>
            {
                Default = fontSizeLarge,
                Phone = fontSizeMedium,
                Tablet = fontSizeLarge
            }
        });
        return style;
    }
}
