/*
 * Builds a Button style in code whose text and background colours follow the app's light or dark
 * theme, with separate colours for the disabled and pressed states. CreateUserButtonStyle sets the
 * base look, then adds a CommonStates visual state group that overrides those colours. Every
 * colour comes from ThemeColor, which pairs two resource keys from this view's Resources
 * dictionary into one theme-aware binding. The font size is read from the same dictionary, so
 * every key used here must resolve there before the style is built.
 */
using System.Linq.Expressions;
using System.Net.Sockets;
using System.Runtime.CompilerServices;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Xaml;
using Microsoft.Maui.Controls.Shapes;
using Microsoft.Maui.Graphics;
using Microsoft.Windows.Storage.Pickers;
using Brimera.Blazor.Core.Models;
using Brimera.Blazor.Core.Options;
using Brimera.Blazor.Core.Providers;
using Brimera.Blazor.Core.Services;
using Brimera.CarreWebComponents;
using Brimera.CarreWebComponents.Interfaces;
using Brimera.CarreWebComponents.Models;
using Brimera.CarreWebComponents.KioskManager.Fiscal;
using Brimera.CarreWebComponents.KioskManager.Hardware;
using Brimera.CarreWebComponents.KioskManager.Media;
using Brimera.CarreWebComponents.KioskManager.Messages;
using Brimera.CarreWebComponents.KioskManager.Navigation;
using Brimera.CarreWebComponents.KioskManager.Notifications;
using Brimera.CarreWebComponents.KioskManager.Session;
using Brimera.CarreWebComponents.KioskManager.Startup;
using Brimera.CarreWebComponents.KioskManager.Waiter;
using Brimera.CarreWebComponents.KioskServer.Menu;
using Brimera.CarreWebComponents.KioskServer.Modals;
using Brimera.CarreWebComponents.KioskServer.Pages;
using Brimera.CarreWebComponents.KioskServer.PageManager;
using Brimera.CarreWebComponents.KioskServer.Popups;
using Brimera.CarreWebComponents.KioskServer.Session;
using Brimera.CarreWebComponents.KioskServer.Starting;
using Brimera.CarreWebComponents.KioskServer.Update;
using Brimera.CarreWebComponents.Notifications;
using Brimera.CarreWebComponents.Services;
using Brimera.CarreWebComponents.Services.Fidelity;
using Brimera.CarreWebComponents.Services.Menu;
using Brimera.CarreWebComponents.Shared;
using Brimera.CarreWebComponents.Shared.Dialogs;
using Brimera.CarreWebComponents.Shared.Display.DSM;
using Brimera.CarreWebComponents.Shared.Overlays;
using Brimera.CarreWebComponents.Shared.Payment;
using Brimera.CarreWebComponents.Theme;
using Brimera.CarreWebComponents.UiTools;
using Brimera.CarreWebComponents.Validation;
using Brimera.Objects;
using Brimera.Objects.ApiClient;
using Brimera.Objects.Fidelity;
using Brimera.Objects.Options;
using Brimera.Objects.Services;
using SelvoLio;
using SelvoLio.Services;
using SelvoLio.ViewModels;
using RenriLia.Kiosk.Services;
using RenriLia.Plus.ApiClient;
using RenriLia.Plus.ApiClient.Models;
using MudBlazor;
using MudBlazor.Services;
using MudBlazor.State;
using Plugin.Maui.Biometric;
using Brimera.CarreWebComponents.KioskManager.Table;
using Brimera.CarreWebComponents.Shared.Table;
using Brimera.CarreWebComponents.KioskManager;
using Brimera.CarreWebComponents.Shared.Parking;
using Brimera.CarreWebComponents.Shared.Pickup;
using Brimera.CarreWebComponents.Shared.Scan.History;
using Brimera.CarreWebComponents.Agent;
using Brimera.Infrastructure.Context;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;
using Brimera.CarreWebComponents.KioskServer.Pages.DirectConnection;
using RenriLia.WebApp.Models;
using RenriLia.WebApp.Services.SignalR;
using RenriLia.Kiosk.Services.SignalR;
using Brimera.Shared.Models.DirectConnexion;
using Brimera.ZalneRex.Agent.Contracts.Models;
using Brimera.CarreWebComponents.BackOffice.Pages.Generics;
using System.Net.Http;
using RenriLia.Kiosk.ViewModels.ViewSelection;
using Brimera.CarreWebComponents.Shared.Keyboards;
using Brimera.CarreWebComponents.Shared.Login;
using SelvoLio.Services.Flow.IKiosk;

namespace SelvoLio.Views;

[XamlFilePath("Views\\Overlays\\UserSelection\\UserSelectOverlayView.xaml")]
public partial class UserSelectOverlayView : ContentView
{
    /// <summary>
    /// Each call builds and returns a new Style instance; nothing here caches it.
    /// </summary>
    private Microsoft.Maui.Controls.Style CreateUserButtonStyle()
    {
        var style = new Microsoft.Maui.Controls.Style(typeof(Microsoft.Maui.Controls.Button));

        // These setters take bindings rather than fixed colours, so a button re-reads its colour
        // when the app theme switches between light and dark.
        style.Setters.Add(new Setter { Property = Microsoft.Maui.Controls.Button.TextColorProperty, Value = ThemeColor("Black", "White") });
        style.Setters.Add(new Setter { Property = VisualElement.BackgroundColorProperty, Value = ThemeColor("Gray100", "Gray600") });
        style.Setters.Add(new Setter { Property = Microsoft.Maui.Controls.Button.FontFamilyProperty, Value = "OpenSansRegular" });
        // The dictionary is read once, when the style is built; a later change to FontSizeNormal
        // does not reach this setter.
        style.Setters.Add(new Setter { Property = Microsoft.Maui.Controls.Button.FontSizeProperty, Value = Resources["FontSizeNormal"] });
        // Button.CornerRadius is an int property, so the value is a plain integer. A 10 padding
        // gives 10 units on all four sides, and the margin is set to zero.
        style.Setters.Add(new Setter { Property = Microsoft.Maui.Controls.Button.CornerRadiusProperty, Value = 8 });
        style.Setters.Add(new Setter { Property = Microsoft.Maui.Controls.Button.PaddingProperty, Value = new Thickness(10d) });
        style.Setters.Add(new Setter { Property = View.MarginProperty, Value = new Thickness(0d) });

        // The group and state names must match the names the visual state manager uses for a
        // button, which are CommonStates, Normal, Disabled and Pressed; a state under any other
        // name is never entered.
        var commonStates = new VisualStateGroup { Name = "CommonStates" };

        // Normal has no setters of its own. Entering it removes the Disabled or Pressed setters,
        // so the base setters above apply again and pressed colours do not stay after release.
        var normal = new VisualState { Name = "Normal" };
        commonStates.States.Add(normal);

        // Disabled changes both colours, so a disabled button looks different in either theme.
        var disabled = new VisualState { Name = "Disabled" };
        disabled.Setters.Add(new Setter { Property = Microsoft.Maui.Controls.Button.TextColorProperty, Value = ThemeColor("Gray400", "Gray200") });
        disabled.Setters.Add(new Setter { Property = VisualElement.BackgroundColorProperty, Value = ThemeColor("Gray200", "Gray600") });
        commonStates.States.Add(disabled);

        var pressed = new VisualState { Name = "Pressed" };
        pressed.Setters.Add(new Setter { Property = Microsoft.Maui.Controls.Button.TextColorProperty, Value = ThemeColor("Gray950", "Gray200") });
        // Both themes use the same Ripple key, so the pressed background is the same colour in
        // light and dark modes.
        pressed.Setters.Add(new Setter { Property = VisualElement.BackgroundColorProperty, Value = ThemeColor("Ripple", "Ripple") });
        commonStates.States.Add(pressed);

        var stateGroups = new VisualStateGroupList();
        stateGroups.Add(commonStates);
        // Attaching the group list through a style setter gives the same visual states to every
        // button that uses this style.
        style.Setters.Add(new Setter { Property = VisualStateManager.VisualStateGroupsProperty, Value = stateGroups });

        return style;
    }

    /// <summary>
    /// The first key is the light-theme resource and the second is the dark-theme one, for example
    /// ThemeColor("Black", "White") gives black text in light mode and white text in dark mode.
    /// </summary>
    private global::Microsoft.Maui.Controls.BindingBase ThemeColor(string lightKey, string darkKey)
    {
        // Both keys are read from Resources right away, when the extension is filled in. Only the
        // choice between the two values waits until the theme is known.
        return AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension { Light = Resources[lightKey], Dark = Resources[darkKey] });
    }
}
