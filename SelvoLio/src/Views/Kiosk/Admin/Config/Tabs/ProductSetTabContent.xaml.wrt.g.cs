#pragma warning disable 1591
#pragma warning disable 0169
#pragma warning disable 0414
#pragma warning disable 0649
#nullable enable
namespace SelvoLio.Views.Kiosk.Admin.Config.Tabs
{
    public partial class ProductSetTabContent : global::Microsoft.Maui.Controls.ScrollView
    {
        private static void __ProductSetTabContent_1_c__DoNotUse(global::SelvoLio.ViewModels.KioskConfigDialogModel @this, string value)
        {
            if (@this?.KioskAppearanceConfig?.ProductSet?.CancelButton is { } button)
                button.ConfigName = value;
        }
        private static object __ProductSetTabContent_1_o__DoNotUse(global::SelvoLio.ViewModels.KioskConfigDialogModel @this)
        {
            return @this;
        }
        private static object __ProductSetTabContent_2_o__DoNotUse(global::SelvoLio.ViewModels.KioskConfigDialogModel @this)
        {
            return @this.KioskAppearanceConfig;
        }
        private static object __ProductSetTabContent_3_o__DoNotUse(global::SelvoLio.ViewModels.KioskConfigDialogModel @this)
        {
            return @this.KioskAppearanceConfig.ProductSet;
        }
        private static object __ProductSetTabContent_4_o__DoNotUse(global::SelvoLio.ViewModels.KioskConfigDialogModel @this)
        {
            return @this.KioskAppearanceConfig.ProductSet.CancelButton;
        }
        private static (global::CommunityToolkit.Mvvm.Input.IAsyncRelayCommand<global::Brimera.Objects.UIConfig.UIBorderConfig>, bool) __ProductSetTabContent_5_c__DoNotUse(global::SelvoLio.ViewModels.KioskConfigDialogModel @this)
        {
            return @this is not null ? (@this.OpenUIBorderConfigurationCommand, true) : default;
        }
        private static object __ProductSetTabContent_5_o__DoNotUse(global::SelvoLio.ViewModels.KioskConfigDialogModel @this)
        {
            return @this;
        }
        private static (global::Brimera.Objects.UIConfig.UIBorderConfig, bool) __ProductSetTabContent_6_c__DoNotUse(global::SelvoLio.ViewModels.KioskConfigDialogModel @this)
        {
            return @this?.KioskAppearanceConfig?.ProductSet?.CancelButton is { } button ? (button.Border, true) : default;
        }
        private static void __ProductSetTabContent_6_c__DoNotUse(global::SelvoLio.ViewModels.KioskConfigDialogModel @this, global::Brimera.Objects.UIConfig.UIBorderConfig value)
        {
            if (@this?.KioskAppearanceConfig?.ProductSet?.CancelButton is { } button)
                button.Border = value;
        }
        private static object __ProductSetTabContent_7_o__DoNotUse(global::SelvoLio.ViewModels.KioskConfigDialogModel @this)
        {
            return @this;
        }
        private static object __ProductSetTabContent_8_o__DoNotUse(global::SelvoLio.ViewModels.KioskConfigDialogModel @this)
        {
            return @this.KioskAppearanceConfig;
        }
        private static object __ProductSetTabContent_9_o__DoNotUse(global::SelvoLio.ViewModels.KioskConfigDialogModel @this)
        {
            return @this.KioskAppearanceConfig.ProductSet;
        }
        private static object __ProductSetTabContent_10_o__DoNotUse(global::SelvoLio.ViewModels.KioskConfigDialogModel @this)
        {
            return @this.KioskAppearanceConfig.ProductSet.CancelButton;
        }
        private static (global::Brimera.Objects.UIConfig.UIButtonConfig, bool) __ProductSetTabContent_10_c__DoNotUse(global::SelvoLio.ViewModels.KioskConfigDialogModel @this)
        {
            return @this?.KioskAppearanceConfig?.ProductSet is { } productSet ? (productSet.CancelButton, true) : default;
        }
        private static void __ProductSetTabContent_10_c__DoNotUse(global::SelvoLio.ViewModels.KioskConfigDialogModel @this, global::Brimera.Objects.UIConfig.UIButtonConfig value)
        {
            if (@this?.KioskAppearanceConfig?.ProductSet is { } productSet)
                productSet.CancelButton = value;
        }
        private static object __ProductSetTabContent_11_o__DoNotUse(global::SelvoLio.ViewModels.KioskConfigDialogModel @this)
        {
            return @this;
        }
        private static object __ProductSetTabContent_12_o__DoNotUse(global::SelvoLio.ViewModels.KioskConfigDialogModel @this)
        {
            return @this.KioskAppearanceConfig;
        }
        private static object __ProductSetTabContent_13_o__DoNotUse(global::SelvoLio.ViewModels.KioskConfigDialogModel @this)
        {
            return @this.KioskAppearanceConfig.ProductSet;
        }
        private static (global::Brimera.Objects.UIConfig.UIButtonCapacity, bool) __ProductSetTabContent_14_c__DoNotUse(global::SelvoLio.ViewModels.KioskConfigDialogModel @this)
        {
            return @this?.KioskAppearanceConfig?.ProductSet?.CancelButton is { } button ? (button.Capacity, true) : default;
        }
        private static void __ProductSetTabContent_14_c__DoNotUse(global::SelvoLio.ViewModels.KioskConfigDialogModel @this, global::Brimera.Objects.UIConfig.UIButtonCapacity value)
        {
            if (@this?.KioskAppearanceConfig?.ProductSet?.CancelButton is { } button)
                button.Capacity = value;
        }
        private static object __ProductSetTabContent_15_o__DoNotUse(global::SelvoLio.ViewModels.KioskConfigDialogModel @this)
        {
            return @this;
        }
        private static object __ProductSetTabContent_16_o__DoNotUse(global::SelvoLio.ViewModels.KioskConfigDialogModel @this)
        {
            return @this.KioskAppearanceConfig;
        }
        private static object __ProductSetTabContent_17_o__DoNotUse(global::SelvoLio.ViewModels.KioskConfigDialogModel @this)
        {
            return @this.KioskAppearanceConfig.ProductSet;
        }
        private static object __ProductSetTabContent_18_o__DoNotUse(global::SelvoLio.ViewModels.KioskConfigDialogModel @this)
        {
            return @this.KioskAppearanceConfig.ProductSet.CancelButton;
        }
        private static (global::CommunityToolkit.Mvvm.Input.IAsyncRelayCommand<global::Brimera.Objects.UIConfig.UIImageConfig>, bool) __ProductSetTabContent_19_c__DoNotUse(global::SelvoLio.ViewModels.KioskConfigDialogModel @this)
        {
            return @this is not null ? (@this.OpenUIImageConfigurationCommand, true) : default;
        }
        private static object __ProductSetTabContent_19_o__DoNotUse(global::SelvoLio.ViewModels.KioskConfigDialogModel @this)
        {
            return @this;
        }
        private static (global::Brimera.Objects.UIConfig.UIImageConfig, bool) __ProductSetTabContent_20_c__DoNotUse(global::SelvoLio.ViewModels.KioskConfigDialogModel @this)
        {
            return @this?.KioskAppearanceConfig?.ProductSet?.CancelButton is { } button ? (button.Image, true) : default;
        }
        private static void __ProductSetTabContent_20_c__DoNotUse(global::SelvoLio.ViewModels.KioskConfigDialogModel @this, global::Brimera.Objects.UIConfig.UIImageConfig value)
        {
            if (@this?.KioskAppearanceConfig?.ProductSet?.CancelButton is { } button)
                button.Image = value;
        }
        private static object __ProductSetTabContent_21_o__DoNotUse(global::SelvoLio.ViewModels.KioskConfigDialogModel @this)
        {
            return @this;
        }
        private static object __ProductSetTabContent_22_o__DoNotUse(global::SelvoLio.ViewModels.KioskConfigDialogModel @this)
        {
            return @this.KioskAppearanceConfig;
        }
        private static object __ProductSetTabContent_23_o__DoNotUse(global::SelvoLio.ViewModels.KioskConfigDialogModel @this)
        {
            return @this.KioskAppearanceConfig.ProductSet;
        }
        private static object __ProductSetTabContent_24_o__DoNotUse(global::SelvoLio.ViewModels.KioskConfigDialogModel @this)
        {
            return @this.KioskAppearanceConfig.ProductSet.CancelButton;
        }
        private static (global::CommunityToolkit.Mvvm.Input.IAsyncRelayCommand<global::Brimera.Objects.UIConfig.UITextConfig>, bool) __ProductSetTabContent_25_c__DoNotUse(global::SelvoLio.ViewModels.KioskConfigDialogModel @this)
        {
            return @this is not null ? (@this.OpenUITextConfigurationCommand, true) : default;
        }
        private static object __ProductSetTabContent_25_o__DoNotUse(global::SelvoLio.ViewModels.KioskConfigDialogModel @this)
        {
            return @this;
        }
        private static (global::Brimera.Objects.UIConfig.UITextConfig, bool) __ProductSetTabContent_26_c__DoNotUse(global::SelvoLio.ViewModels.KioskConfigDialogModel @this)
        {
            return @this?.KioskAppearanceConfig?.ProductSet?.CancelButton is { } button ? (button.Text, true) : default;
        }
        private static void __ProductSetTabContent_26_c__DoNotUse(global::SelvoLio.ViewModels.KioskConfigDialogModel @this, global::Brimera.Objects.UIConfig.UITextConfig value)
        {
            if (@this?.KioskAppearanceConfig?.ProductSet?.CancelButton is { } button)
                button.Text = value;
        }
        private static object __ProductSetTabContent_27_o__DoNotUse(global::SelvoLio.ViewModels.KioskConfigDialogModel @this)
        {
            return @this;
        }
        private static object __ProductSetTabContent_28_o__DoNotUse(global::SelvoLio.ViewModels.KioskConfigDialogModel @this)
        {
            return @this.KioskAppearanceConfig;
        }
        private static object __ProductSetTabContent_29_o__DoNotUse(global::SelvoLio.ViewModels.KioskConfigDialogModel @this)
        {
            return @this.KioskAppearanceConfig.ProductSet;
        }
        private static object __ProductSetTabContent_30_o__DoNotUse(global::SelvoLio.ViewModels.KioskConfigDialogModel @this)
        {
            return @this.KioskAppearanceConfig.ProductSet.CancelButton;
        }
        private static (string, bool) __ProductSetTabContent_31_c__DoNotUse(global::SelvoLio.ViewModels.KioskConfigDialogModel @this)
        {
            return @this?.KioskAppearanceConfig?.ProductSet?.BackButton is { } button ? (button.ConfigName, true) : default;
        }
        private static void __ProductSetTabContent_31_c__DoNotUse(global::SelvoLio.ViewModels.KioskConfigDialogModel @this, string value)
        {
            if (@this?.KioskAppearanceConfig?.ProductSet?.BackButton is { } button)
                button.ConfigName = value;
        }
        private static object __ProductSetTabContent_32_o__DoNotUse(global::SelvoLio.ViewModels.KioskConfigDialogModel @this)
        {
            return @this;
        }
        private static object __ProductSetTabContent_33_o__DoNotUse(global::SelvoLio.ViewModels.KioskConfigDialogModel @this)
        {
            return @this.KioskAppearanceConfig;
        }
        private static object __ProductSetTabContent_34_o__DoNotUse(global::SelvoLio.ViewModels.KioskConfigDialogModel @this)
        {
            return @this.KioskAppearanceConfig.ProductSet;
        }
        private static object __ProductSetTabContent_35_o__DoNotUse(global::SelvoLio.ViewModels.KioskConfigDialogModel @this)
        {
            return @this.KioskAppearanceConfig.ProductSet.BackButton;
        }
        private static (global::CommunityToolkit.Mvvm.Input.IAsyncRelayCommand<global::Brimera.Objects.UIConfig.UIBorderConfig>, bool) __ProductSetTabContent_36_c__DoNotUse(global::SelvoLio.ViewModels.KioskConfigDialogModel @this)
        {
            return @this is not null ? (@this.OpenUIBorderConfigurationCommand, true) : default;
        }
        private static object __ProductSetTabContent_36_o__DoNotUse(global::SelvoLio.ViewModels.KioskConfigDialogModel @this)
        {
            return @this;
        }
        private static (global::Brimera.Objects.UIConfig.UIBorderConfig, bool) __ProductSetTabContent_37_c__DoNotUse(global::SelvoLio.ViewModels.KioskConfigDialogModel @this)
        {
            return @this?.KioskAppearanceConfig?.ProductSet?.BackButton is { } button ? (button.Border, true) : default;
        }
        private static void __ProductSetTabContent_37_c__DoNotUse(global::SelvoLio.ViewModels.KioskConfigDialogModel @this, global::Brimera.Objects.UIConfig.UIBorderConfig value)
        {
            if (@this?.KioskAppearanceConfig?.ProductSet?.BackButton is { } button)
                button.Border = value;
        }
        private static object __ProductSetTabContent_38_o__DoNotUse(global::SelvoLio.ViewModels.KioskConfigDialogModel @this)
        {
            return @this;
        }
        private static object __ProductSetTabContent_39_o__DoNotUse(global::SelvoLio.ViewModels.KioskConfigDialogModel @this)
        {
            return @this.KioskAppearanceConfig;
        }
        private static object __ProductSetTabContent_40_o__DoNotUse(global::SelvoLio.ViewModels.KioskConfigDialogModel @this)
        {
            return @this.KioskAppearanceConfig.ProductSet;
        }
        private static object __ProductSetTabContent_41_o__DoNotUse(global::SelvoLio.ViewModels.KioskConfigDialogModel @this)
        {
            return @this.KioskAppearanceConfig.ProductSet.BackButton;
        }
        private static (global::Brimera.Objects.UIConfig.UIButtonConfig, bool) __ProductSetTabContent_42_c__DoNotUse(global::SelvoLio.ViewModels.KioskConfigDialogModel @this)
        {
            return @this?.KioskAppearanceConfig?.ProductSet is { } productSet ? (productSet.BackButton, true) : default;
        }
        private static void __ProductSetTabContent_42_c__DoNotUse(global::SelvoLio.ViewModels.KioskConfigDialogModel @this, global::Brimera.Objects.UIConfig.UIButtonConfig value)
        {
            if (@this?.KioskAppearanceConfig?.ProductSet is { } productSet)
                productSet.BackButton = value;
        }
        private static object __ProductSetTabContent_43_o__DoNotUse(global::SelvoLio.ViewModels.KioskConfigDialogModel @this)
        {
            return @this;
        }
        private static object __ProductSetTabContent_44_o__DoNotUse(global::SelvoLio.ViewModels.KioskConfigDialogModel @this)
        {
            return @this.KioskAppearanceConfig;
        }
        private static object __ProductSetTabContent_45_o__DoNotUse(global::SelvoLio.ViewModels.KioskConfigDialogModel @this)
        {
            return @this.KioskAppearanceConfig.ProductSet;
        }
        private static (global::Brimera.Objects.UIConfig.UIButtonCapacity, bool) __ProductSetTabContent_46_c__DoNotUse(global::SelvoLio.ViewModels.KioskConfigDialogModel @this)
        {
            return @this?.KioskAppearanceConfig?.ProductSet?.BackButton is { } button ? (button.Capacity, true) : default;
        }
        private static void __ProductSetTabContent_46_c__DoNotUse(global::SelvoLio.ViewModels.KioskConfigDialogModel @this, global::Brimera.Objects.UIConfig.UIButtonCapacity value)
        {
            if (@this?.KioskAppearanceConfig?.ProductSet?.BackButton is { } button)
                button.Capacity = value;
        }
        private static object __ProductSetTabContent_47_o__DoNotUse(global::SelvoLio.ViewModels.KioskConfigDialogModel @this)
        {
            return @this;
        }
        private static object __ProductSetTabContent_48_o__DoNotUse(global::SelvoLio.ViewModels.KioskConfigDialogModel @this)
        {
            return @this.KioskAppearanceConfig;
        }
        private static object __ProductSetTabContent_49_o__DoNotUse(global::SelvoLio.ViewModels.KioskConfigDialogModel @this)
        {
            return @this.KioskAppearanceConfig.ProductSet;
        }
        private static object __ProductSetTabContent_50_o__DoNotUse(global::SelvoLio.ViewModels.KioskConfigDialogModel @this)
        {
            return @this.KioskAppearanceConfig.ProductSet.BackButton;
        }
        private static (global::CommunityToolkit.Mvvm.Input.IAsyncRelayCommand<global::Brimera.Objects.UIConfig.UIImageConfig>, bool) __ProductSetTabContent_51_c__DoNotUse(global::SelvoLio.ViewModels.KioskConfigDialogModel @this)
        {
            return @this is not null ? (@this.OpenUIImageConfigurationCommand, true) : default;
        }
        private static object __ProductSetTabContent_51_o__DoNotUse(global::SelvoLio.ViewModels.KioskConfigDialogModel @this)
        {
            return @this;
        }
        private static (global::Brimera.Objects.UIConfig.UIImageConfig, bool) __ProductSetTabContent_52_c__DoNotUse(global::SelvoLio.ViewModels.KioskConfigDialogModel @this)
        {
            return @this?.KioskAppearanceConfig?.ProductSet?.BackButton is { } button ? (button.Image, true) : default;
        }
        private static void __ProductSetTabContent_52_c__DoNotUse(global::SelvoLio.ViewModels.KioskConfigDialogModel @this, global::Brimera.Objects.UIConfig.UIImageConfig value)
        {
            if (@this?.KioskAppearanceConfig?.ProductSet?.BackButton is { } button)
                button.Image = value;
        }
        private static object __ProductSetTabContent_53_o__DoNotUse(global::SelvoLio.ViewModels.KioskConfigDialogModel @this)
        {
            return @this;
        }
        private static object __ProductSetTabContent_54_o__DoNotUse(global::SelvoLio.ViewModels.KioskConfigDialogModel @this)
        {
            return @this.KioskAppearanceConfig;
        }
        private static object __ProductSetTabContent_55_o__DoNotUse(global::SelvoLio.ViewModels.KioskConfigDialogModel @this)
        {
            return @this.KioskAppearanceConfig.ProductSet;
        }
        private static object __ProductSetTabContent_56_o__DoNotUse(global::SelvoLio.ViewModels.KioskConfigDialogModel @this)
        {
            return @this.KioskAppearanceConfig.ProductSet.BackButton;
        }
    }
}
#pragma warning restore 1591
