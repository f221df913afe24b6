/*
 * Builds two Style objects for DeviceInfoView in code: one for BoxView dividers and one for title
 * Labels. Each style is put together from small factory methods, and each factory returns a new
 * Setter. Theme-dependent and idiom-dependent values come from AppThemeBindingExtension and
 * OnIdiomExtension, called through a SetterValueTarget. Colors and sizes are read from the page's
 * Resources by key and cast to Color or double, so those entries must exist with those types
 * before any factory runs.
 */
using System;
using global::Microsoft.Maui.Controls.Xaml;
using global::Microsoft.Maui.Controls;

namespace SelvoLio.Views
{
    public partial class DeviceInfoView : global::Microsoft.Maui.Controls.ContentPage
    {
        /// <summary>
        /// A minimal service provider that answers only IProvideValueTarget. It reports the wrapped
        /// setter as the target object and Setter.Value as the target property, and returns null
        /// for every other service type.
        /// </summary>
        sealed class SetterValueTarget : global::System.IServiceProvider, global::Microsoft.Maui.Controls.Xaml.IProvideValueTarget
        {
            public SetterValueTarget(global::Microsoft.Maui.Controls.Setter setter)
            {
                TargetObject = setter;
            }

            public object TargetObject { get; }

            /// <summary>
            /// Found by reflection on each read, this yields the PropertyInfo for Setter.Value
            /// rather than a bindable property.
            /// </summary>
            public object TargetProperty => typeof(global::Microsoft.Maui.Controls.Setter).GetProperty(nameof(global::Microsoft.Maui.Controls.Setter.Value));

            public object GetService(Type serviceType)
            {
                return serviceType == typeof(global::Microsoft.Maui.Controls.Xaml.IProvideValueTarget) ? this : null;
            }
        }

        global::Microsoft.Maui.Controls.Setter CreateDividerColorSetter()
        {
            var __n = new global::Microsoft.Maui.Controls.Setter();
            __n.Property = global::Microsoft.Maui.Controls.BoxView.ColorProperty;
            // Value stores the result of ProvideValue, not the extension itself. The
            // SetterValueTarget tells the extension that its result will land in this setter's
            // Value. Both themes read "Gray200", so the divider color is the same in light and
            // dark.
            __n.Value = new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension
            {
                Light = (global::Microsoft.Maui.Graphics.Color)(this.Resources["Gray200"]),
                Dark = (global::Microsoft.Maui.Graphics.Color)(this.Resources["Gray200"])
            }
            .ProvideValue(new SetterValueTarget(__n));
            return __n;
        }

        global::Microsoft.Maui.Controls.Style CreateDividerStyle()
        {
            // The divider style applies to BoxView. It has a fixed height of 1 and the themed
            // color setter.
            var __n = new global::Microsoft.Maui.Controls.Style(typeof(global::Microsoft.Maui.Controls.BoxView));
            // The value is written as 1D so that it is a double, matching HeightRequest's type.
            __n.Setters.Add(new global::Microsoft.Maui.Controls.Setter
            {
                Property = global::Microsoft.Maui.Controls.VisualElement.HeightRequestProperty,
                Value = 1D
            }
            );
            __n.Setters.Add(CreateDividerColorSetter());
            return __n;
        }

        global::Microsoft.Maui.Controls.Setter CreateTitleFontFamilySetter()
        {
            var __n = new global::Microsoft.Maui.Controls.Setter();
            __n.Property = global::Microsoft.Maui.Controls.Label.FontFamilyProperty;
            // The font family is a plain string name, with no resource lookup.
            __n.Value = "NunitoRegular";
            return __n;
        }

        global::Microsoft.Maui.Controls.Setter CreateTitleTextColorSetter()
        {
            var __n = new global::Microsoft.Maui.Controls.Setter();
            __n.Property = global::Microsoft.Maui.Controls.Label.TextColorProperty;
            // Light theme uses "Gray900" and dark theme uses "White", so title text contrasts with
            // either background.
            __n.Value = new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension
            {
                Light = (global::Microsoft.Maui.Graphics.Color)(this.Resources["Gray900"]),
                Dark = (global::Microsoft.Maui.Graphics.Color)(this.Resources["White"])
            }
            .ProvideValue(new SetterValueTarget(__n));
            return __n;
        }

        global::Microsoft.Maui.Controls.Setter CreateTitleFontAttributesSetter()
        {
            var __n = new global::Microsoft.Maui.Controls.Setter();
            __n.Property = global::Microsoft.Maui.Controls.Label.FontAttributesProperty;
            __n.Value = global::Microsoft.Maui.Controls.FontAttributes.Bold;
            return __n;
        }

        global::Microsoft.Maui.Controls.Setter CreateTitleHorizontalAlignmentSetter()
        {
            var __n = new global::Microsoft.Maui.Controls.Setter();
            __n.Property = global::Microsoft.Maui.Controls.Label.HorizontalTextAlignmentProperty;
            __n.Value = global::Microsoft.Maui.TextAlignment.Center;
            return __n;
        }

        global::Microsoft.Maui.Controls.Setter CreateTitleVerticalAlignmentSetter()
        {
            var __n = new global::Microsoft.Maui.Controls.Setter();
            __n.Property = global::Microsoft.Maui.Controls.Label.VerticalTextAlignmentProperty;
            __n.Value = global::Microsoft.Maui.TextAlignment.Center;
            return __n;
        }

        global::Microsoft.Maui.Controls.Setter CreateTitleFontSizeSetter()
        {
            var __n = new global::Microsoft.Maui.Controls.Setter();
            __n.Property = global::Microsoft.Maui.Controls.Label.FontSizeProperty;
            // Phones get "FontSizeMedium". Tablets and any other idiom, through Default, get
            // "FontSizeLarge". Each resource is cast to double, so a value of another type fails
            // here.
            __n.Value = new global::Microsoft.Maui.Controls.Xaml.OnIdiomExtension
            {
                Default = (double)(this.Resources["FontSizeLarge"]),
                Phone = (double)(this.Resources["FontSizeMedium"]),
                Tablet = (double)(this.Resources["FontSizeLarge"])
            }
            .ProvideValue(new SetterValueTarget(__n));
            return __n;
        }

        global::Microsoft.Maui.Controls.Style CreateTitleLabelStyle()
        {
            // Each call creates a new Label style with six new setters, one per factory. Two
            // styles built this way share no Setter instances.
            var __n = new global::Microsoft.Maui.Controls.Style(typeof(global::Microsoft.Maui.Controls.Label));
            __n.Setters.Add(CreateTitleFontFamilySetter());
            __n.Setters.Add(CreateTitleTextColorSetter());
            __n.Setters.Add(CreateTitleFontAttributesSetter());
            __n.Setters.Add(CreateTitleHorizontalAlignmentSetter());
            __n.Setters.Add(CreateTitleVerticalAlignmentSetter());
            __n.Setters.Add(CreateTitleFontSizeSetter());
            return __n;
        }
    }
}
