/*
 * Part of the settings page that loads the kiosk configuration and builds implicit styles in code.
 * LoadConfiguration asks the kiosk setup for a setting manager and awaits its load, reporting
 * failures only to debug output. The style builders read colors from the page's resources and pass
 * each light/dark pair to CreateThemeBinding, so colors follow the app theme.
 */
using Brimera.CarreWebComponents;
using Brimera.Objects;
using Brimera.Objects.Models;
using Brimera.Objects.Services;
using RenriLia.Kiosk.Services;
using CommunityToolkit.Mvvm.Messaging;
using Microsoft.Extensions.Logging;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Internals;
using Microsoft.Maui.Controls.Xaml;
using Microsoft.Maui.Graphics;
using Microsoft.Maui.Controls.Shapes;
using System;
using System.Text.Json;

namespace SelvoLio.Views;

public partial class SettingsHomeView : ContentPage
{
    private AppSettingsDto? _appSettings;

    /// <summary>
    /// Charge la configuration via SettingManager (multi-onglets).
    /// </summary>
    private async Task LoadConfiguration()
    {
        try
        {
            var sm = RenriLia.Kiosk.Services.KioskSetup.ResolveSettingManager();
            // A null manager skips loading without reporting any error.
            if (sm != null)
            {
                await sm.LoadConfigurationAsync();
            }
        }
        catch (Exception ex)
        {
            // Only the message reaches debug output and the exception is swallowed, so callers
            // cannot tell a failed load from a successful one.
            System.Diagnostics.Debug.WriteLine($"[SettingsHomeView] LoadConfiguration error: {ex.Message}");
        }
    }

    /// <summary>
    /// Style implicite des pages : pas de zone sûre iOS, marge dynamique et fond selon le thème.
    /// </summary>
    private Style CreatePageStyle()
    {
        // ApplyToDerivedTypes lets this implicit style reach subclasses such as ContentPage, not
        // only Page itself.
        var style = new Style(typeof(Page)) { ApplyToDerivedTypes = true };

        style.Setters.Add(new Setter
        {
            Property = Microsoft.Maui.Controls.PlatformConfiguration.iOSSpecific.Page.UseSafeAreaProperty,
            Value = false
        });
        // A DynamicResource ties the padding to the resource key, so replacing that resource later
        // updates every page using this style.
        style.Setters.Add(new Setter
        {
            Property = Page.PaddingProperty,
            Value = new DynamicResource("PageSafeAreaPadding")
        });
        // The casts require "White" and "Black" to resolve to Color values in these resources.
        style.Setters.Add(new Setter
        {
            Property = VisualElement.BackgroundColorProperty,
            Value = CreateThemeBinding((Color)Resources["White"], (Color)Resources["Black"])
        });

        return style;
    }

    /// <summary>
    /// Style implicite des bordures : trait fin rectangulaire, couleur selon le thème.
    /// </summary>
    private Style CreateBorderStyle()
    {
        // Without ApplyToDerivedTypes, this style applies to Border itself and not to its
        // subclasses.
        var style = new Style(typeof(Border));

        style.Setters.Add(new Setter
        {
            Property = Border.StrokeProperty,
            Value = CreateThemeBinding((Color)Resources["Gray200"], (Color)Resources["Gray500"])
        });
        style.Setters.Add(new Setter
        {
            Property = Border.StrokeShapeProperty,
            Value = new Rectangle()
        });
        style.Setters.Add(new Setter
        {
            Property = View.MarginProperty,
            Value = new Thickness(0)
        });
        style.Setters.Add(new Setter
        {
            Property = Border.StrokeThicknessProperty,
            Value = 1d
        });

        return style;
    }

    /// <summary>
    /// The light color is used in the light theme and the dark color in the dark theme;
    /// AppThemeBindings.Create turns the extension into a binding usable as a setter value.
    /// </summary>
    private static BindingBase CreateThemeBinding(Color light, Color dark)
    {
        var extension = new AppThemeBindingExtension { Light = light, Dark = dark };
        return AppThemeBindings.Create(extension);
    }
}
