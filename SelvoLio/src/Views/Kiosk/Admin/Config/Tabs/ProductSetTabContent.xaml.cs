/*
 * Exposes the product-set section of the kiosk appearance configuration as flat properties for
 * this tab, all read from the dialog model that the tab receives as its binding context. Each
 * getter walks the chain DialogModel → KioskAppearanceConfig → ProductSet → Border,
 * TitleProductName, TitleProductPrice or Image with null-conditional access, so a missing link
 * yields null instead of throwing. Each setter checks the same chain first and does nothing when a
 * link is absent, so a write made before the context is assigned is dropped rather than stored.
 * The object-typed properties hand out intermediate links of the chain, and the command properties
 * pass through the dialog model's commands for opening border and text editors.
 */
using Brimera.Objects.Kiosk;
using Brimera.Objects.UIConfig;
using SelvoLio.ViewModels;
using CommunityToolkit.Mvvm.Input;
using Microsoft.Maui.Controls;

namespace SelvoLio.Views.Kiosk.Admin.Config.Tabs;

public partial class ProductSetTabContent : ScrollView
{
    // The configuration dialog gives each tab its own model as binding context.
    KioskConfigDialogModel DialogModel => BindingContext as KioskConfigDialogModel;

    /// <summary>
    /// Reads and writes the border's configuration name; with no dialog model, appearance config,
    /// product set or border, the getter returns null and the setter discards the value.
    /// </summary>
    string DialogModelBorderConfigName
    {
        get => DialogModel?.KioskAppearanceConfig?.ProductSet?.Border?.ConfigName;
        set
        {
            if(DialogModel?.KioskAppearanceConfig?.ProductSet?.Border is not null) DialogModel.KioskAppearanceConfig.ProductSet.Border.ConfigName = value;
        }
    }

    /// <summary>
    /// Returns the dialog model's own command instance, or null while BindingContext is not a
    /// KioskConfigDialogModel, so anything invoking it must tolerate a missing command.
    /// </summary>
    IAsyncRelayCommand<UIBorderConfig> DialogModelOpenUIBorderConfigurationCommand => DialogModel?.OpenUIBorderConfigurationCommand;

    /// <summary>
    /// Returns the dialog model itself typed as object, or null when the binding context is some
    /// other type.
    /// </summary>
    object DialogModelKioskAppearanceConfig14 => DialogModel;

    object DialogModelKioskAppearanceConfig => DialogModel;

    /// <summary>
    /// Goes by the chain rather than the name: this returns the appearance config, one level above
    /// the product set.
    /// </summary>
    object DialogModelKioskAppearanceConfigProductSet => DialogModel?.KioskAppearanceConfig;

    /// <summary>
    /// Returns the ProductSet object, one level above the border this name mentions.
    /// </summary>
    object DialogModelKioskAppearanceConfigProductSetBorder => DialogModel?.KioskAppearanceConfig?.ProductSet;

    /// <summary>
    /// Unlike the similarly named members above it, this one returns the Border object itself.
    /// </summary>
    object DialogModelKioskAppearanceConfigProductSetBorder7 => DialogModel?.KioskAppearanceConfig?.ProductSet?.Border;

    /// <summary>
    /// The setter replaces the whole Border object and checks only that ProductSet exists, so
    /// assigning null stores null; after that every border-level setter, such as the capacity one,
    /// silently ignores writes until a new border is assigned.
    /// </summary>
    UIBorderConfig DialogModelKioskAppearanceConfigProductSetBorder1
    {
        get => DialogModel?.KioskAppearanceConfig?.ProductSet?.Border;
        set
        {
            if(DialogModel?.KioskAppearanceConfig?.ProductSet is not null) DialogModel.KioskAppearanceConfig.ProductSet.Border = value;
        }
    }

    object DialogModelKioskAppearanceConfig1 => DialogModel;

    object DialogModelKioskAppearanceConfigProductSet1 => DialogModel?.KioskAppearanceConfig;

    object DialogModelKioskAppearanceConfigProductSetBorder2 => DialogModel?.KioskAppearanceConfig?.ProductSet;

    /// <summary>
    /// Reads and writes the same ProductSet.Border slot as the property above, so a write through
    /// either is visible through both.
    /// </summary>
    UIBorderConfig DialogModelKioskAppearanceConfigProductSetBorder3
    {
        get => DialogModel?.KioskAppearanceConfig?.ProductSet?.Border;
        set
        {
            if(DialogModel?.KioskAppearanceConfig?.ProductSet is not null) DialogModel.KioskAppearanceConfig.ProductSet.Border = value;
        }
    }

    object DialogModelKioskAppearanceConfig2 => DialogModel;

    object DialogModelKioskAppearanceConfigProductSet2 => DialogModel?.KioskAppearanceConfig;

    object DialogModelKioskAppearanceConfigProductSetBorder4 => DialogModel?.KioskAppearanceConfig?.ProductSet;

    /// <summary>
    /// When any link is missing, the getter falls back to the default value of UIBorderCapacity
    /// instead of null, so a reader cannot tell an absent border from one holding that default.
    /// </summary>
    UIBorderCapacity DialogModelKioskAppearanceConfigProductSetBorder1Capacity
    {
        get => DialogModel?.KioskAppearanceConfig?.ProductSet?.Border?.Capacity ?? default;
        set
        {
            if(DialogModel?.KioskAppearanceConfig?.ProductSet?.Border is not null) DialogModel.KioskAppearanceConfig.ProductSet.Border.Capacity = value;
        }
    }

    object DialogModelKioskAppearanceConfig3 => DialogModel;

    object DialogModelKioskAppearanceConfigProductSet3 => DialogModel?.KioskAppearanceConfig;

    object DialogModelKioskAppearanceConfigProductSetBorder5 => DialogModel?.KioskAppearanceConfig?.ProductSet;

    object DialogModelKioskAppearanceConfigProductSetBorder6 => DialogModel?.KioskAppearanceConfig?.ProductSet?.Border;

    /// <summary>
    /// Passes through the text-editor command; the title properties below supply the UITextConfig
    /// objects it takes as its parameter.
    /// </summary>
    IAsyncRelayCommand<UITextConfig> DialogModelOpenUITextConfigurationCommand => DialogModel?.OpenUITextConfigurationCommand;

    object DialogModelKioskAppearanceConfig4 => DialogModel;

    /// <summary>
    /// Foreground colour of the product-name title, kept as a string and passed through without
    /// parsing or validation.
    /// </summary>
    string DialogModelTitleProductNameForeColor
    {
        get => DialogModel?.KioskAppearanceConfig?.ProductSet?.TitleProductName?.ForeColor;
        set
        {
            if(DialogModel?.KioskAppearanceConfig?.ProductSet?.TitleProductName is not null) DialogModel.KioskAppearanceConfig.ProductSet.TitleProductName.ForeColor = value;
        }
    }

    object DialogModelKioskAppearanceConfig5 => DialogModel;

    object DialogModelKioskAppearanceConfigProductSet4 => DialogModel?.KioskAppearanceConfig;

    object DialogModelKioskAppearanceConfigProductSetTitleProductName => DialogModel?.KioskAppearanceConfig?.ProductSet;

    object DialogModelKioskAppearanceConfigProductSetTitleProductName1 => DialogModel?.KioskAppearanceConfig?.ProductSet?.TitleProductName;

    /// <summary>
    /// Swapping TitleProductName here replaces the whole text config, so its ForeColor, ConfigName
    /// and Text are read from the new object afterwards.
    /// </summary>
    UITextConfig DialogModelKioskAppearanceConfigProductSetTitleProductName2
    {
        get => DialogModel?.KioskAppearanceConfig?.ProductSet?.TitleProductName;
        set
        {
            if(DialogModel?.KioskAppearanceConfig?.ProductSet is not null) DialogModel.KioskAppearanceConfig.ProductSet.TitleProductName = value;
        }
    }

    object DialogModelKioskAppearanceConfig6 => DialogModel;

    object DialogModelKioskAppearanceConfigProductSet5 => DialogModel?.KioskAppearanceConfig;

    object DialogModelKioskAppearanceConfigProductSetTitleProductName3 => DialogModel?.KioskAppearanceConfig?.ProductSet;

    /// <summary>
    /// Configuration name of the product-name title; the setter is skipped if TitleProductName is
    /// null.
    /// </summary>
    string DialogModelTitleProductNameConfigName
    {
        get => DialogModel?.KioskAppearanceConfig?.ProductSet?.TitleProductName?.ConfigName;
        set
        {
            if(DialogModel?.KioskAppearanceConfig?.ProductSet?.TitleProductName is not null) DialogModel.KioskAppearanceConfig.ProductSet.TitleProductName.ConfigName = value;
        }
    }

    object DialogModelKioskAppearanceConfig7 => DialogModel;

    object DialogModelKioskAppearanceConfigProductSet6 => DialogModel?.KioskAppearanceConfig;

    object DialogModelKioskAppearanceConfigProductSetTitleProductName4 => DialogModel?.KioskAppearanceConfig?.ProductSet;

    object DialogModelKioskAppearanceConfigProductSetTitleProductName5 => DialogModel?.KioskAppearanceConfig?.ProductSet?.TitleProductName;

    /// <summary>
    /// Displayed text of the product-name title, written into the existing text config rather than
    /// a copy of it.
    /// </summary>
    string DialogModelTitleProductNameText
    {
        get => DialogModel?.KioskAppearanceConfig?.ProductSet?.TitleProductName?.Text;
        set
        {
            if(DialogModel?.KioskAppearanceConfig?.ProductSet?.TitleProductName is not null) DialogModel.KioskAppearanceConfig.ProductSet.TitleProductName.Text = value;
        }
    }

    object DialogModelKioskAppearanceConfig8 => DialogModel;

    object DialogModelKioskAppearanceConfigProductSet7 => DialogModel?.KioskAppearanceConfig;

    object DialogModelKioskAppearanceConfigProductSetTitleProductName6 => DialogModel?.KioskAppearanceConfig?.ProductSet;

    object DialogModelKioskAppearanceConfigProductSetTitleProductName7 => DialogModel?.KioskAppearanceConfig?.ProductSet?.TitleProductName;

    /// <summary>
    /// Same command instance as the one above, exposed a second time under another name.
    /// </summary>
    IAsyncRelayCommand<UITextConfig> DialogModelOpenUITextConfigurationCommand1 => DialogModel?.OpenUITextConfigurationCommand;

    object DialogModelKioskAppearanceConfig9 => DialogModel;

    /// <summary>
    /// Foreground colour of the price title; it follows the same null-guard rule as the
    /// product-name colour.
    /// </summary>
    string DialogModelTitleProductPriceForeColor
    {
        get => DialogModel?.KioskAppearanceConfig?.ProductSet?.TitleProductPrice?.ForeColor;
        set
        {
            if(DialogModel?.KioskAppearanceConfig?.ProductSet?.TitleProductPrice is not null) DialogModel.KioskAppearanceConfig.ProductSet.TitleProductPrice.ForeColor = value;
        }
    }

    object DialogModelKioskAppearanceConfig10 => DialogModel;

    object DialogModelKioskAppearanceConfigProductSet8 => DialogModel?.KioskAppearanceConfig;

    object DialogModelKioskAppearanceConfigProductSetTitleProductPrice => DialogModel?.KioskAppearanceConfig?.ProductSet;

    object DialogModelKioskAppearanceConfigProductSetTitleProductPrice1 => DialogModel?.KioskAppearanceConfig?.ProductSet?.TitleProductPrice;

    /// <summary>
    /// Replaces the whole price title config; the guard requires only ProductSet, so a null value
    /// is stored.
    /// </summary>
    UITextConfig DialogModelKioskAppearanceConfigProductSetTitleProductPrice2
    {
        get => DialogModel?.KioskAppearanceConfig?.ProductSet?.TitleProductPrice;
        set
        {
            if(DialogModel?.KioskAppearanceConfig?.ProductSet is not null) DialogModel.KioskAppearanceConfig.ProductSet.TitleProductPrice = value;
        }
    }

    object DialogModelKioskAppearanceConfig11 => DialogModel;

    object DialogModelKioskAppearanceConfigProductSet9 => DialogModel?.KioskAppearanceConfig;

    object DialogModelKioskAppearanceConfigProductSetTitleProductPrice3 => DialogModel?.KioskAppearanceConfig?.ProductSet;

    /// <summary>
    /// Configuration name of the price title; reads null and ignores writes when TitleProductPrice
    /// is absent.
    /// </summary>
    string DialogModelTitleProductPriceConfigName
    {
        get => DialogModel?.KioskAppearanceConfig?.ProductSet?.TitleProductPrice?.ConfigName;
        set
        {
            if(DialogModel?.KioskAppearanceConfig?.ProductSet?.TitleProductPrice is not null) DialogModel.KioskAppearanceConfig.ProductSet.TitleProductPrice.ConfigName = value;
        }
    }

    object DialogModelKioskAppearanceConfig12 => DialogModel;

    object DialogModelKioskAppearanceConfigProductSet10 => DialogModel?.KioskAppearanceConfig;

    object DialogModelKioskAppearanceConfigProductSetTitleProductPrice4 => DialogModel?.KioskAppearanceConfig?.ProductSet;

    object DialogModelKioskAppearanceConfigProductSetTitleProductPrice5 => DialogModel?.KioskAppearanceConfig?.ProductSet?.TitleProductPrice;

    /// <summary>
    /// Displayed text of the price title, with writes dropped whenever TitleProductPrice is null.
    /// </summary>
    string DialogModelTitleProductPriceText
    {
        get => DialogModel?.KioskAppearanceConfig?.ProductSet?.TitleProductPrice?.Text;
        set
        {
            if(DialogModel?.KioskAppearanceConfig?.ProductSet?.TitleProductPrice is not null) DialogModel.KioskAppearanceConfig.ProductSet.TitleProductPrice.Text = value;
        }
    }

    object DialogModelKioskAppearanceConfig13 => DialogModel;

    object DialogModelKioskAppearanceConfigProductSet11 => DialogModel?.KioskAppearanceConfig;

    object DialogModelKioskAppearanceConfigProductSetTitleProductPrice6 => DialogModel?.KioskAppearanceConfig?.ProductSet;

    /// <summary>
    /// Returns the TitleProductPrice object itself, where the members just above it return the
    /// ProductSet.
    /// </summary>
    object DialogModelKioskAppearanceConfigProductSetTitleProductPrice7 => DialogModel?.KioskAppearanceConfig?.ProductSet?.TitleProductPrice;

    /// <summary>
    /// Read-only: the image's configuration name has no setter, so a two-way binding cannot change
    /// it, and it reads null when Image or any earlier link is missing.
    /// </summary>
    string DialogModelKioskAppearanceConfigProductSetImageConfigName => DialogModel?.KioskAppearanceConfig?.ProductSet?.Image?.ConfigName;
}
