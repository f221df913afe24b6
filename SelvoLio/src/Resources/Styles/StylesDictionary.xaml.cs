using System.Collections.Generic;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Xaml;
using Microsoft.Maui.Controls.Internals;
using Microsoft.Maui.Controls.PlatformConfiguration.WindowsSpecific;
using Microsoft.Maui.Graphics;
namespace SelvoLio.Resources.Styles
{
#if WINDOWS
    [global::WinRT.WinRTExposedTypeAttribute(typeof(global::WinRT.RenriLia_KioskVtableClasses.SelvoLio_Resources_Styles_StylesDictionaryWinRTTypeDetails))]
#endif
    public partial class StylesDictionary : global::Microsoft.Maui.Controls.ResourceDictionary
    {
        private sealed partial class StyleBuilder
        {
            internal Style CreateTimePickerStyle()
            {
                var style = new Style(typeof(Microsoft.Maui.Controls.TimePicker));
                style.Setters.Add(new Setter
                {
                    Property = Microsoft.Maui.Controls.TimePicker.TextColorProperty,
                    Value = ThemeValue("Gray900", "White")
                });
                style.Setters.Add(new Setter
                {
                    Property = Microsoft.Maui.Controls.VisualElement.BackgroundProperty,
                    Value = new SolidColorBrush(Colors.Transparent)
                });
                // Resolved once when the style is built, so changing DefaultFontFamily afterwards
                // does not reach existing pickers.
                style.Setters.Add(new Setter
                {
                    Property = Microsoft.Maui.Controls.TimePicker.FontFamilyProperty,
                    Value = FindResource("DefaultFontFamily")
                });

                var commonStates = new VisualStateGroup { Name = "CommonStates" };
                var normal = new VisualState { Name = "Normal" };
                commonStates.States.Add(normal);
                var disabled = new VisualState { Name = "Disabled" };
                // Overrides the base text colour only while disabled; the empty Normal state
                // restores the style's setters.
                disabled.Setters.Add(new Setter
                {
                    Property = Microsoft.Maui.Controls.TimePicker.TextColorProperty,
                    Value = ThemeValue("Gray300", "Gray600")
                });
                commonStates.States.Add(disabled);

                var groups = new VisualStateGroupList();
                groups.Add(commonStates);
                style.Setters.Add(new Setter
                {
                    Property = VisualStateManager.VisualStateGroupsProperty,
                    Value = groups
                });
                return style;
            }

            internal Style CreatePageStyle()
            {
                var style = new Style(typeof(Microsoft.Maui.Controls.Page));
                // Without this the style would match only the exact Page type and skip ContentPage
                // and other subclasses.
                style.ApplyToDerivedTypes = true;
                // With the safe area off, the PageSafeAreaPadding padding set below is what keeps
                // content clear of the notch and edges.
                style.Setters.Add(new Setter
                {
                    Property = Microsoft.Maui.Controls.PlatformConfiguration.iOSSpecific.Page.UseSafeAreaProperty,
                    Value = false
                });
                // A DynamicResource, unlike FindResource, is resolved later and keeps tracking the
                // key, so PageSafeAreaPadding may be defined or replaced after this style is
                // built.
                style.Setters.Add(new Setter
                {
                    Property = Microsoft.Maui.Controls.Page.PaddingProperty,
                    Value = new DynamicResource("PageSafeAreaPadding")
                });
                style.Setters.Add(new Setter
                {
                    Property = Microsoft.Maui.Controls.VisualElement.BackgroundColorProperty,
                    Value = ThemeValue("White", "Black")
                });
                return style;
            }

            /// <summary>
            /// Both keys are looked up when the style is built, so a missing light or dark key
            /// throws even if that theme is never shown; only the switch between the two found
            /// values follows the app theme.
            /// </summary>
            private BindingBase ThemeValue(string lightKey, string darkKey)
            {
                object light = FindResource(lightKey);
                object dark = FindResource(darkKey);
                return AppThemeValue.Binding(light, dark);
            }

        }
    }
}
