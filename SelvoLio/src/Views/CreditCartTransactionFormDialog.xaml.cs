/*
 * Builds page-header styles in code from the page's Resources: a bold title label for row 0,
 * column 1, a themed grid with zero margin and padding, and a safe-area grid based on the style
 * under HeaderGridStyle, which must be stored before that one is built.
 */
using CommunityToolkit.Maui;
using CommunityToolkit.Maui.Alerts;
using CommunityToolkit.Maui.Core;
using SelvoLio.Controls;
using System.Security.Cryptography.X509Certificates;
using static System.String;
using System.Net.Sockets;
using System.Threading.Channels;
using System.Security.Cryptography;
using Newtonsoft.Json;
using MudBlazor;
using RenriLia.Plus.ApiClient;
using System.Runtime.InteropServices.Swift;
using SelvoLio.Services;
using Microsoft.Maui.Controls.Internals;

namespace SelvoLio.Views;
public partial class BOGroupLaunchView : ContentPage
{
    private Style CreateHeaderTitleStyle()
    {
        var style = new Style(typeof(Label));
        style.Setters.Add(new Setter { Property = Label.FontFamilyProperty, Value = "OpenSansRegular" });
        style.Setters.Add(new Setter { Property = Grid.RowProperty, Value = 0 });
        style.Setters.Add(new Setter { Property = Grid.ColumnProperty, Value = 1 });
        style.Setters.Add(new Setter { Property = Label.FontAttributesProperty, Value = FontAttributes.Bold });
        style.Setters.Add(new Setter { Property = Label.VerticalTextAlignmentProperty, Value = TextAlignment.Center });

        // Both sizes are read and cast to double on every idiom, so a missing key or non-double
        // value throws even when that size goes unused.
        var defaultFontSize = (double)Resources["FontSizeMedium"];
        var phoneFontSize = (double)Resources["FontSizeNormal"];
        style.Setters.Add(new Setter
        {
            Property = Label.FontSizeProperty,
            Value = DeviceInfo.Idiom == DeviceIdiom.Phone ? phoneFontSize : defaultFontSize
        });
        return style;
    }

    private Style CreateHeaderGridStyle()
    {
        var style = new Style(typeof(Grid));
        var backgroundColor = new AppThemeColor
        {
            Light = (Microsoft.Maui.Graphics.Color)Resources["Gray025"],
            Dark = (Microsoft.Maui.Graphics.Color)Resources["Gray600"]
        };
        // A binding rather than a fixed color lets the background follow the light or dark app
        // theme.
        style.Setters.Add(new Setter { Property = VisualElement.BackgroundColorProperty, Value = backgroundColor.GetBinding() });
        style.Setters.Add(new Setter { Property = View.MarginProperty, Value = new Thickness(0) });
        style.Setters.Add(new Setter { Property = Microsoft.Maui.Controls.Layout.PaddingProperty, Value = new Thickness(0) });
        return style;
    }

    private Style CreateSafeAreaHeaderGridStyle()
    {
        var style = new Style(typeof(Grid))
        {
            BasedOn = (Style)Resources["HeaderGridStyle"]
        };
        // Dynamic references are looked up in resources later, so these values can change after
        // the style is built; they replace the base style's zero margin and padding.
        style.Setters.Add(new Setter { Property = View.MarginProperty, Value = new DynamicResource("PageHeaderSafeAreaMargin") });
        style.Setters.Add(new Setter { Property = Microsoft.Maui.Controls.Layout.PaddingProperty, Value = new DynamicResource("PageHeaderSafeAreaPadding") });
        return style;
    }
}
