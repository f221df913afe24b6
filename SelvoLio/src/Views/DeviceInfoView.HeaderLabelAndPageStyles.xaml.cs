/*
 * Builds three MAUI styles in code for this page, each reading colors or a base style from the
 * page's own Resources. The header grid style extends an existing style with safe-area spacing.
 * The label style fixes font, spacing and theme-dependent text color, and dims the text when the
 * label is disabled. The page style replaces iOS safe-area handling with padding from a resource.
 * The three methods share nothing but Resources, whose keys must be present when each is called,
 * or the indexer throws.
 */
using Brimera.ApplicationObjects;
using Brimera.Blazor.Core;
using Brimera.ZalneRex.Agent.Contracts;
using Brimera.CarreWebComponents;
using Brimera.CarreWebComponents.Agent;
using Brimera.CarreWebComponents.BackOffice;
using Brimera.CarreWebComponents.KioskManager;
using Brimera.Objects;
using Brimera.Objects.Services;
using CommunityToolkit.Maui;
using CommunityToolkit.Maui.Core;
using CommunityToolkit.Maui.Views;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Http;
using Microsoft.Maui.Controls.Internals;
using MudBlazor;
using System.Text.Json;
using static System.Net.Mime.MediaTypeNames;
using Label = Microsoft.Maui.Controls.Label;
using Page = Microsoft.Maui.Controls.Page;

namespace SelvoLio.Views
{
    public partial class DeviceInfoView : ContentPage
    {

        private Style CreateHeaderGridStyle()
        {
            // BasedOn keeps every setter of "HeaderGridStyle"; the setters added below override
            // its margin and padding.
            var style = new Style(typeof(Grid))
            {
                BasedOn = (Style)Resources["HeaderGridStyle"]
            };
            // DynamicResource makes margin and padding follow later changes to these resource keys
            // instead of copying their current values.
            style.Setters.Add(new Setter { Property = View.MarginProperty, Value = new DynamicResource("PageHeaderSafeAreaMargin") });
            style.Setters.Add(new Setter { Property = Microsoft.Maui.Controls.Layout.PaddingProperty, Value = new DynamicResource("PageHeaderSafeAreaPadding") });
            return style;
        }

        private Style CreateLabelStyle(double fontSizeNormal)
        {
            // An implicit Label style with no BasedOn, so each visual property starts from these
            // setters.
            var style = new Style(typeof(Label));
            style.Setters.Add(new Setter
            {
                Property = Label.TextColorProperty,
                Value = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension { Light = Resources["Gray900"], Dark = Resources["White"] })
            });
            style.Setters.Add(new Setter { Property = Label.FontFamilyProperty, Value = "OpenSansRegular" });
            style.Setters.Add(new Setter { Property = Label.PaddingProperty, Value = new Thickness(0d) });
            style.Setters.Add(new Setter { Property = View.MarginProperty, Value = new Thickness(0d) });
            style.Setters.Add(new Setter { Property = Label.FontSizeProperty, Value = fontSizeNormal });

            // Normal has no setters, so returning to it restores the style's base text color
            // (Gray900 in light, White in dark).
            var normalState = new VisualState { Name = "Normal" };
            var disabledState = new VisualState { Name = "Disabled" };
            disabledState.Setters.Add(new Setter
            {
                Property = Label.TextColorProperty,
                Value = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension { Light = Resources["Gray300"], Dark = Resources["Gray600"] })
            });

            // "CommonStates" and the "Normal" and "Disabled" names are the ones MAUI switches to
            // when IsEnabled changes.
            var commonStates = new VisualStateGroup { Name = "CommonStates" };
            commonStates.States.Add(normalState);
            commonStates.States.Add(disabledState);

            var stateGroups = new VisualStateGroupList();
            stateGroups.Add(commonStates);
            style.Setters.Add(new Setter { Property = VisualStateManager.VisualStateGroupsProperty, Value = stateGroups });
            return style;
        }

        private Style CreatePageStyle()
        {
            // Without ApplyToDerivedTypes, only elements whose exact type is Page would match, not
            // ContentPage.
            var style = new Style(typeof(Page))
            {
                ApplyToDerivedTypes = true
            };
            // Safe-area insets are left to the PageSafeAreaPadding resource, not the iOS default.
            style.Setters.Add(new Setter
            {
                Property = Microsoft.Maui.Controls.PlatformConfiguration.iOSSpecific.Page.UseSafeAreaProperty,
                Value = false
            });
            style.Setters.Add(new Setter { Property = Page.PaddingProperty, Value = new DynamicResource("PageSafeAreaPadding") });
            style.Setters.Add(new Setter
            {
                Property = VisualElement.BackgroundColorProperty,
                Value = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension { Light = Resources["White"], Dark = Resources["Black"] })
            });
            return style;
        }
    }

}
