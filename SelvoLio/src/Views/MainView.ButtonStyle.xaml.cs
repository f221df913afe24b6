/*
 * Builds a Button style in code for MainView whose colors follow the app's light or dark theme,
 * using named Color resources on the page. CreateButtonStyle sets the base text color, background,
 * font, corner radius and spacing, then adds a CommonStates group whose Disabled and Pressed
 * states override text and background colors. Every themed color comes from CreateThemeColor.
 * SkuFetchState holds a request number and a cancellation source; the styling methods don't use
 * it.
 */
using SelvoLio.ViewModels;
using RenriLia.Plus.ApiClient;
using BarcodeScanning;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Shapes;
using Microsoft.Maui.Graphics;
using Microsoft.Maui.Layouts;
using Brimera.ZalneRex.Agent.Contracts;
using SelvoLio;

using Microsoft.Maui.Dispatching;
using Brimera.ApplicationObjects;
using Brimera.Objects.Services;
using System.Text.Json;
using System.Threading;
using System.Runtime.CompilerServices;

namespace SelvoLio.Views;

public partial class MainView : ContentPage
{
    // Helper class for keeping fetch state with CancellationTokenSource.
    class SkuFetchState
    {
        public int RequestId;
        public CancellationTokenSource? Cts;
    }

    /// <summary>
    /// Reads both colors from this page's Resources when called, so a missing key or a non-Color
    /// value throws at style creation.
    /// </summary>
    private BindingBase CreateThemeColor(string lightKey, string darkKey)
    {
        return AppThemeBindings.Create(new Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension
        {
            Light = (Color)Resources[lightKey],
            Dark = (Color)Resources[darkKey]
        });
    }

    private Style CreateButtonStyle(double fontSizeNormal)
    {
        var style = new Style(typeof(Button));
        style.Setters.Add(new Setter { Property = Button.TextColorProperty, Value = CreateThemeColor("Black", "White") });
        style.Setters.Add(new Setter { Property = VisualElement.BackgroundColorProperty, Value = CreateThemeColor("Gray100", "Gray600") });
        style.Setters.Add(new Setter { Property = Button.FontFamilyProperty, Value = "OpenSansRegular" });
        // The caller picks the font size, so different button groups can share the rest of the
        // style.
        style.Setters.Add(new Setter { Property = Button.FontSizeProperty, Value = fontSizeNormal });
        style.Setters.Add(new Setter { Property = Button.CornerRadiusProperty, Value = 8 });
        style.Setters.Add(new Setter { Property = Button.PaddingProperty, Value = new Thickness(10d) });
        style.Setters.Add(new Setter { Property = View.MarginProperty, Value = new Thickness(0d) });

        var commonStates = new VisualStateGroup { Name = "CommonStates" };
        // Normal has no setters, so leaving Pressed or Disabled falls back to the base style's
        // setters.
        commonStates.States.Add(new VisualState { Name = "Normal" });

        var disabled = new VisualState { Name = "Disabled" };
        disabled.Setters.Add(new Setter { Property = Button.TextColorProperty, Value = CreateThemeColor("Gray400", "Gray200") });
        disabled.Setters.Add(new Setter { Property = VisualElement.BackgroundColorProperty, Value = CreateThemeColor("Gray200", "Gray600") });
        commonStates.States.Add(disabled);

        var pressed = new VisualState { Name = "Pressed" };
        pressed.Setters.Add(new Setter { Property = Button.TextColorProperty, Value = CreateThemeColor("Gray950", "Gray200") });
        // Pressed uses the same Ripple resource in both themes; only its text color changes with
        // the theme.
        pressed.Setters.Add(new Setter { Property = VisualElement.BackgroundColorProperty, Value = CreateThemeColor("Ripple", "Ripple") });
        commonStates.States.Add(pressed);

        var groups = new VisualStateGroupList();
        groups.Add(commonStates);
        // Setting the state groups through a style setter gives every button that uses this style
        // the same states.
        style.Setters.Add(new Setter { Property = VisualStateManager.VisualStateGroupsProperty, Value = groups });

        return style;
    }
}
