/*
 * Builds this page's own resources in code: a white brush, a set of fixed colors, and implicit
 * styles for Labels and Grids. The styles read colors back from the page dictionary and the
 * application dictionary. Those page entries must therefore be added first, and the app must
 * define White and FontSizeNormal. A repeated key in Resources throws, so this should run once per
 * page instance.
 */
using System.Text.Json;
using SelvoLio.ViewModels;
using CommunityToolkit.Mvvm.Messaging;
using Microsoft.Extensions.Logging;
using Microsoft.Maui.Graphics;
using Microsoft.Maui.Layouts;
using MudBlazor;
using Brimera.ZalneRex.Agent.Contracts;
using Color = Microsoft.Maui.Graphics.Color;
namespace SelvoLio.Views;
public partial class TimeTrackingUserHomeView : ContentPage
{
    private void AddPageResources()
    {
        var whiteBrush = new SolidColorBrush();
        // The brush takes its color from the application-level White entry; a missing key or a
        // non-Color value throws here.
        whiteBrush.SetValue(SolidColorBrush.ColorProperty, (Color)Application.Current.Resources["White"]);
        Resources.Add("WhiteBrush", whiteBrush);

        // These keyed colors must come before the styles below, which look up Gray900, Gray300 and
        // Gray600 from this same dictionary.
        Resources.Add("WhiteOverlay", new Color(1f, 1f, 1f, 0.13333334f));
        Resources.Add("Gray300", new Color(0.6745098f, 0.6745098f, 0.6745098f, 1f));
        Resources.Add("Gray600", new Color(0.2509804f, 0.2509804f, 0.2509804f, 1f));
        Resources.Add("Gray900", new Color(0.12941177f, 0.12941177f, 0.12941177f, 1f));
        Resources.Add("Gray950", new Color(0.078431375f, 0.078431375f, 0.078431375f, 1f));
        Resources.Add("Gray100", new Color(0.88235295f, 0.88235295f, 0.88235295f, 1f));
        Resources.Add("ShadowColor", new Color(0f, 0f, 0f, 0.2509804f));

        var labelStyle = new Style(typeof(Label));
        // Text color follows the system theme: Gray900 in light mode, the app's White in dark
        // mode.
        labelStyle.Setters.Add(new Setter
        {
            Property = Label.TextColorProperty,
            Value = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension { Light = (Color)Resources["Gray900"], Dark = (Color)Application.Current.Resources["White"] })
        });
        labelStyle.Setters.Add(new Setter { Property = Label.FontFamilyProperty, Value = "OpenSansRegular" });
        labelStyle.Setters.Add(new Setter { Property = Label.PaddingProperty, Value = new Thickness(0d) });
        labelStyle.Setters.Add(new Setter { Property = View.MarginProperty, Value = new Thickness(0d) });
        labelStyle.Setters.Add(new Setter { Property = Label.FontSizeProperty, Value = (double)Application.Current.Resources["FontSizeNormal"] });

        // Normal has no setters, so leaving Disabled falls back to the theme color set above,
        // while Disabled uses Gray300 or Gray600 by theme.
        var normalState = new VisualState { Name = "Normal" };
        var disabledState = new VisualState { Name = "Disabled" };
        disabledState.Setters.Add(new Setter
        {
            Property = Label.TextColorProperty,
            Value = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension { Light = (Color)Resources["Gray300"], Dark = (Color)Resources["Gray600"] })
        });
        var commonStates = new VisualStateGroup { Name = "CommonStates" };
        commonStates.States.Add(normalState);
        commonStates.States.Add(disabledState);
        var stateGroups = new VisualStateGroupList();
        stateGroups.Add(commonStates);
        labelStyle.Setters.Add(new Setter { Property = VisualStateManager.VisualStateGroupsProperty, Value = stateGroups });
        // Added without a key, so it becomes the implicit style for Labels on this page.
        Resources.Add(labelStyle);

        // Grids get zero margin, padding and row and column spacing unless a grid sets its own.
        var gridStyle = new Style(typeof(Grid));
        gridStyle.Setters.Add(new Setter { Property = View.MarginProperty, Value = new Thickness(0d) });
        gridStyle.Setters.Add(new Setter { Property = Microsoft.Maui.Controls.Layout.PaddingProperty, Value = new Thickness(0d) });
        gridStyle.Setters.Add(new Setter { Property = Grid.ColumnSpacingProperty, Value = 0d });
        gridStyle.Setters.Add(new Setter { Property = Grid.RowSpacingProperty, Value = 0d });
        Resources.Add(gridStyle);
    }
}
