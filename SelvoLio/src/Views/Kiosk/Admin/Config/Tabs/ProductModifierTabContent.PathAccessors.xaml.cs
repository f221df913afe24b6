using SelvoLio.ViewModels;

#if WINDOWS
using WinRT;
#endif

using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Xaml;
using CommunityToolkit.Mvvm.Input;
using Brimera.Objects.UIConfig;
using Brimera.Objects.Kiosk;

namespace SelvoLio.Views.Kiosk.Admin.Config.Tabs;

[XamlFilePath("Views\\Kiosk\\Admin\\Config\\Tabs\\ProductModifierTabContent.xaml")]
public partial class ProductModifierTabContent : ScrollView
{
    /// <summary>
    /// Returns the dialog model's image-configuration command; HasValue is false only when the
    /// model is null, so a null source yields the default pair of (null, false) rather than
    /// throwing.
    /// </summary>
    private static (global::CommunityToolkit.Mvvm.Input.IAsyncRelayCommand<global::Brimera.Objects.UIConfig.UIImageConfig> Value, bool HasValue) GetOpenImageCommand(global::SelvoLio.ViewModels.KioskConfigDialogModel obj)
    {
        var target = obj;
        if (target is not null)
        {
            return (target.OpenUIImageConfigurationCommand, true);
        }

        return default;
    }

    /// <summary>
    /// Identity step for the command binding's source: the command lives directly on the model, so
    /// the only object in the path is the model itself.
    /// </summary>
    private static global::SelvoLio.ViewModels.KioskConfigDialogModel OpenImageCommandPart0(global::SelvoLio.ViewModels.KioskConfigDialogModel obj)
    {
        return obj;
    }

    /// <summary>
    /// Walks model, appearance config, product-modifier section and item button, stopping at the
    /// first null link. Any null link gives (null, false), which lets the binding treat the path as
    /// unresolved instead of as a real null image.
    /// </summary>
    private static (global::Brimera.Objects.UIConfig.UIImageConfig Value, bool HasValue) GetProductItemButtonImage(global::SelvoLio.ViewModels.KioskConfigDialogModel obj)
    {
        if (obj is not null)
        {
            var appearance = obj.KioskAppearanceConfig;
            if (appearance is not null)
            {
                var modifier = appearance.ProductModifier;
                if (modifier is not null)
                {
                    var button = modifier.ProductItemButton;
                    if (button is not null)
                    {
                        // HasValue is true here even when Image itself is null, because every link
                        // of the path resolved; only a broken chain reports false.
                        return (button.Image, true);
                    }
                }
            }
        }

        return default;
    }

    /// <summary>
    /// Writes the image back only when the whole chain resolves; with any null link the value is
    /// dropped without error, so a write made before the config is loaded has no effect.
    /// </summary>
    private static void SetProductItemButtonImage(global::SelvoLio.ViewModels.KioskConfigDialogModel obj, global::Brimera.Objects.UIConfig.UIImageConfig value)
    {
        if (obj is not null)
        {
            var appearance = obj.KioskAppearanceConfig;
            if (appearance is not null)
            {
                var modifier = appearance.ProductModifier;
                if (modifier is not null)
                {
                    var button = modifier.ProductItemButton;
                    if (button is not null)
                    {
                        button.Image = value;
                        return;
                    }
                }
            }
        }
    }

    private static global::SelvoLio.ViewModels.KioskConfigDialogModel ImagePart0(global::SelvoLio.ViewModels.KioskConfigDialogModel obj)
    {
        return obj;
    }

    /// <summary>
    /// The Part steps return each object along the path in order, one level deeper per step. They
    /// dereference without null checks, so they must only be called on a model whose earlier links
    /// are already known to be non-null; the Get methods do the checked walk.
    /// </summary>
    private static object ImagePart1(global::SelvoLio.ViewModels.KioskConfigDialogModel obj)
    {
        return obj.KioskAppearanceConfig;
    }

    private static object ImagePart2(global::SelvoLio.ViewModels.KioskConfigDialogModel obj)
    {
        return obj.KioskAppearanceConfig.ProductModifier;
    }

    private static object ImagePart3(global::SelvoLio.ViewModels.KioskConfigDialogModel obj)
    {
        return obj.KioskAppearanceConfig.ProductModifier.ProductItemButton;
    }

    /// <summary>
    /// Button text, price text and total label all take the same OpenUITextConfigurationCommand;
    /// what the command edits depends on the parameter passed with it, not on which getter returned
    /// it.
    /// </summary>
    private static (global::CommunityToolkit.Mvvm.Input.IAsyncRelayCommand<global::Brimera.Objects.UIConfig.UITextConfig> Value, bool HasValue) GetOpenButtonTextCommand(global::SelvoLio.ViewModels.KioskConfigDialogModel obj)
    {
        var target = obj;
        if (target is not null)
        {
            return (target.OpenUITextConfigurationCommand, true);
        }

        return default;
    }

    private static global::SelvoLio.ViewModels.KioskConfigDialogModel ButtonTextCommandPart0(global::SelvoLio.ViewModels.KioskConfigDialogModel obj)
    {
        return obj;
    }

    /// <summary>
    /// Same null-tolerant walk as the image getter, ending at the item button's text config; (null,
    /// false) when any link is missing.
    /// </summary>
    private static (global::Brimera.Objects.UIConfig.UITextConfig Value, bool HasValue) GetProductItemButtonText(global::SelvoLio.ViewModels.KioskConfigDialogModel obj)
    {
        if (obj is not null)
        {
            var appearance = obj.KioskAppearanceConfig;
            if (appearance is not null)
            {
                var modifier = appearance.ProductModifier;
                if (modifier is not null)
                {
                    var button = modifier.ProductItemButton;
                    if (button is not null)
                    {
                        return (button.Text, true);
                    }
                }
            }
        }

        return default;
    }

    /// <summary>
    /// Silently skips the write if the model, appearance config, modifier section or item button is
    /// null.
    /// </summary>
    private static void SetProductItemButtonText(global::SelvoLio.ViewModels.KioskConfigDialogModel obj, global::Brimera.Objects.UIConfig.UITextConfig value)
    {
        if (obj is not null)
        {
            var appearance = obj.KioskAppearanceConfig;
            if (appearance is not null)
            {
                var modifier = appearance.ProductModifier;
                if (modifier is not null)
                {
                    var button = modifier.ProductItemButton;
                    if (button is not null)
                    {
                        button.Text = value;
                        return;
                    }
                }
            }
        }
    }

    private static global::SelvoLio.ViewModels.KioskConfigDialogModel ButtonTextPart0(global::SelvoLio.ViewModels.KioskConfigDialogModel obj)
    {
        return obj;
    }

    private static object ButtonTextPart1(global::SelvoLio.ViewModels.KioskConfigDialogModel obj)
    {
        return obj.KioskAppearanceConfig;
    }

    private static object ButtonTextPart2(global::SelvoLio.ViewModels.KioskConfigDialogModel obj)
    {
        return obj.KioskAppearanceConfig.ProductModifier;
    }

    private static object ButtonTextPart3(global::SelvoLio.ViewModels.KioskConfigDialogModel obj)
    {
        return obj.KioskAppearanceConfig.ProductModifier.ProductItemButton;
    }

    /// <summary>
    /// Returns the shared text-configuration command for the price text row; identical in result to
    /// the button-text and total-label getters.
    /// </summary>
    private static (global::CommunityToolkit.Mvvm.Input.IAsyncRelayCommand<global::Brimera.Objects.UIConfig.UITextConfig> Value, bool HasValue) GetOpenPriceTextCommand(global::SelvoLio.ViewModels.KioskConfigDialogModel obj)
    {
        var target = obj;
        if (target is not null)
        {
            return (target.OpenUITextConfigurationCommand, true);
        }

        return default;
    }

    private static global::SelvoLio.ViewModels.KioskConfigDialogModel PriceTextCommandPart0(global::SelvoLio.ViewModels.KioskConfigDialogModel obj)
    {
        return obj;
    }

    /// <summary>
    /// Reads the price text's ForeColor string through four null-checked links; the colour is
    /// stored as a plain string and is not parsed or validated here.
    /// </summary>
    private static (string Value, bool HasValue) GetPriceTextForeColor(global::SelvoLio.ViewModels.KioskConfigDialogModel obj)
    {
        if (obj is not null)
        {
            var appearance = obj.KioskAppearanceConfig;
            if (appearance is not null)
            {
                var modifier = appearance.ProductModifier;
                if (modifier is not null)
                {
                    var priceText = modifier.ProductItemPriceText;
                    if (priceText is not null)
                    {
                        return (priceText.ForeColor, true);
                    }
                }
            }
        }

        return default;
    }

    /// <summary>
    /// Stores the colour string as given, with no format check; the write is skipped when any link
    /// of the chain is null.
    /// </summary>
    private static void SetPriceTextForeColor(global::SelvoLio.ViewModels.KioskConfigDialogModel obj, string value)
    {
        if (obj is not null)
        {
            var appearance = obj.KioskAppearanceConfig;
            if (appearance is not null)
            {
                var modifier = appearance.ProductModifier;
                if (modifier is not null)
                {
                    var priceText = modifier.ProductItemPriceText;
                    if (priceText is not null)
                    {
                        priceText.ForeColor = value;
                        return;
                    }
                }
            }
        }
    }

    private static global::SelvoLio.ViewModels.KioskConfigDialogModel PriceForeColorPart0(global::SelvoLio.ViewModels.KioskConfigDialogModel obj)
    {
        return obj;
    }

    private static object PriceForeColorPart1(global::SelvoLio.ViewModels.KioskConfigDialogModel obj)
    {
        return obj.KioskAppearanceConfig;
    }

    private static object PriceForeColorPart2(global::SelvoLio.ViewModels.KioskConfigDialogModel obj)
    {
        return obj.KioskAppearanceConfig.ProductModifier;
    }

    private static object PriceForeColorPart3(global::SelvoLio.ViewModels.KioskConfigDialogModel obj)
    {
        return obj.KioskAppearanceConfig.ProductModifier.ProductItemPriceText;
    }

    /// <summary>
    /// Stops one level higher than the ForeColor, ConfigName and Text getters: it returns the price
    /// text config itself, so HasValue is true even when ProductItemPriceText is null.
    /// </summary>
    private static (global::Brimera.Objects.UIConfig.UITextConfig Value, bool HasValue) GetProductItemPriceText(global::SelvoLio.ViewModels.KioskConfigDialogModel obj)
    {
        if (obj is not null)
        {
            var appearance = obj.KioskAppearanceConfig;
            if (appearance is not null)
            {
                var modifier = appearance.ProductModifier;
                if (modifier is not null)
                {
                    return (modifier.ProductItemPriceText, true);
                }
            }
        }

        return default;
    }

    /// <summary>
    /// Replaces the whole price text config object on the modifier section; only the model,
    /// appearance config and modifier must be non-null, and the value may itself be null.
    /// </summary>
    private static void SetProductItemPriceText(global::SelvoLio.ViewModels.KioskConfigDialogModel obj, global::Brimera.Objects.UIConfig.UITextConfig value)
    {
        if (obj is not null)
        {
            var appearance = obj.KioskAppearanceConfig;
            if (appearance is not null)
            {
                var modifier = appearance.ProductModifier;
                if (modifier is not null)
                {
                    modifier.ProductItemPriceText = value;
                    return;
                }
            }
        }
    }

    /// <summary>
    /// Only three Part steps exist for this path because it ends at the modifier section's property
    /// rather than inside the price text config.
    /// </summary>
    private static global::SelvoLio.ViewModels.KioskConfigDialogModel PriceTextPart0(global::SelvoLio.ViewModels.KioskConfigDialogModel obj)
    {
        return obj;
    }

    private static object PriceTextPart1(global::SelvoLio.ViewModels.KioskConfigDialogModel obj)
    {
        return obj.KioskAppearanceConfig;
    }

    private static object PriceTextPart2(global::SelvoLio.ViewModels.KioskConfigDialogModel obj)
    {
        return obj.KioskAppearanceConfig.ProductModifier;
    }

    /// <summary>
    /// Returns the price text's ConfigName; (null, false) when any link, including the price text
    /// config, is null.
    /// </summary>
    private static (string Value, bool HasValue) GetPriceTextConfigName(global::SelvoLio.ViewModels.KioskConfigDialogModel obj)
    {
        if (obj is not null)
        {
            var appearance = obj.KioskAppearanceConfig;
            if (appearance is not null)
            {
                var modifier = appearance.ProductModifier;
                if (modifier is not null)
                {
                    var priceText = modifier.ProductItemPriceText;
                    if (priceText is not null)
                    {
                        return (priceText.ConfigName, true);
                    }
                }
            }
        }

        return default;
    }

    /// <summary>
    /// Sets ConfigName only when the price text config exists; it does not create a missing config.
    /// </summary>
    private static void SetPriceTextConfigName(global::SelvoLio.ViewModels.KioskConfigDialogModel obj, string value)
    {
        if (obj is not null)
        {
            var appearance = obj.KioskAppearanceConfig;
            if (appearance is not null)
            {
                var modifier = appearance.ProductModifier;
                if (modifier is not null)
                {
                    var priceText = modifier.ProductItemPriceText;
                    if (priceText is not null)
                    {
                        priceText.ConfigName = value;
                        return;
                    }
                }
            }
        }
    }

    private static global::SelvoLio.ViewModels.KioskConfigDialogModel PriceConfigNamePart0(global::SelvoLio.ViewModels.KioskConfigDialogModel obj)
    {
        return obj;
    }

    private static object PriceConfigNamePart1(global::SelvoLio.ViewModels.KioskConfigDialogModel obj)
    {
        return obj.KioskAppearanceConfig;
    }

    private static object PriceConfigNamePart2(global::SelvoLio.ViewModels.KioskConfigDialogModel obj)
    {
        return obj.KioskAppearanceConfig.ProductModifier;
    }

    private static object PriceConfigNamePart3(global::SelvoLio.ViewModels.KioskConfigDialogModel obj)
    {
        return obj.KioskAppearanceConfig.ProductModifier.ProductItemPriceText;
    }

    /// <summary>
    /// Returns the price text's own Text string through the same four-link null-checked walk.
    /// </summary>
    private static (string Value, bool HasValue) GetPriceTextValue(global::SelvoLio.ViewModels.KioskConfigDialogModel obj)
    {
        if (obj is not null)
        {
            var appearance = obj.KioskAppearanceConfig;
            if (appearance is not null)
            {
                var modifier = appearance.ProductModifier;
                if (modifier is not null)
                {
                    var priceText = modifier.ProductItemPriceText;
                    if (priceText is not null)
                    {
                        return (priceText.Text, true);
                    }
                }
            }
        }

        return default;
    }

    /// <summary>
    /// Assigns the Text string on an existing price text config; a null anywhere in the chain drops
    /// the write.
    /// </summary>
    private static void SetPriceTextValue(global::SelvoLio.ViewModels.KioskConfigDialogModel obj, string value)
    {
        if (obj is not null)
        {
            var appearance = obj.KioskAppearanceConfig;
            if (appearance is not null)
            {
                var modifier = appearance.ProductModifier;
                if (modifier is not null)
                {
                    var priceText = modifier.ProductItemPriceText;
                    if (priceText is not null)
                    {
                        priceText.Text = value;
                        return;
                    }
                }
            }
        }
    }

    private static global::SelvoLio.ViewModels.KioskConfigDialogModel PriceTextValuePart0(global::SelvoLio.ViewModels.KioskConfigDialogModel obj)
    {
        return obj;
    }

    private static object PriceTextValuePart1(global::SelvoLio.ViewModels.KioskConfigDialogModel obj)
    {
        return obj.KioskAppearanceConfig;
    }

    private static object PriceTextValuePart2(global::SelvoLio.ViewModels.KioskConfigDialogModel obj)
    {
        return obj.KioskAppearanceConfig.ProductModifier;
    }

    private static object PriceTextValuePart3(global::SelvoLio.ViewModels.KioskConfigDialogModel obj)
    {
        return obj.KioskAppearanceConfig.ProductModifier.ProductItemPriceText;
    }

    /// <summary>
    /// Total label row's command; the same shared text-configuration command as the other text
    /// rows.
    /// </summary>
    private static (global::CommunityToolkit.Mvvm.Input.IAsyncRelayCommand<global::Brimera.Objects.UIConfig.UITextConfig> Value, bool HasValue) GetOpenTotalLabelCommand(global::SelvoLio.ViewModels.KioskConfigDialogModel obj)
    {
        var target = obj;
        if (target is not null)
        {
            return (target.OpenUITextConfigurationCommand, true);
        }

        return default;
    }

    private static global::SelvoLio.ViewModels.KioskConfigDialogModel TotalLabelCommandPart0(global::SelvoLio.ViewModels.KioskConfigDialogModel obj)
    {
        return obj;
    }

    /// <summary>
    /// Reads the total label's ForeColor string; (null, false) when any link, including TotalLabel,
    /// is null.
    /// </summary>
    private static (string Value, bool HasValue) GetTotalLabelForeColor(global::SelvoLio.ViewModels.KioskConfigDialogModel obj)
    {
        if (obj is not null)
        {
            var appearance = obj.KioskAppearanceConfig;
            if (appearance is not null)
            {
                var modifier = appearance.ProductModifier;
                if (modifier is not null)
                {
                    var totalLabel = modifier.TotalLabel;
                    if (totalLabel is not null)
                    {
                        return (totalLabel.ForeColor, true);
                    }
                }
            }
        }

        return default;
    }

    /// <summary>
    /// Writes the total label colour string unvalidated, and only when the full chain resolves.
    /// </summary>
    private static void SetTotalLabelForeColor(global::SelvoLio.ViewModels.KioskConfigDialogModel obj, string value)
    {
        if (obj is not null)
        {
            var appearance = obj.KioskAppearanceConfig;
            if (appearance is not null)
            {
                var modifier = appearance.ProductModifier;
                if (modifier is not null)
                {
                    var totalLabel = modifier.TotalLabel;
                    if (totalLabel is not null)
                    {
                        totalLabel.ForeColor = value;
                        return;
                    }
                }
            }
        }
    }

    private static global::SelvoLio.ViewModels.KioskConfigDialogModel TotalForeColorPart0(global::SelvoLio.ViewModels.KioskConfigDialogModel obj)
    {
        return obj;
    }

    private static object TotalForeColorPart1(global::SelvoLio.ViewModels.KioskConfigDialogModel obj)
    {
        return obj.KioskAppearanceConfig;
    }

    private static object TotalForeColorPart2(global::SelvoLio.ViewModels.KioskConfigDialogModel obj)
    {
        return obj.KioskAppearanceConfig.ProductModifier;
    }

    private static object TotalForeColorPart3(global::SelvoLio.ViewModels.KioskConfigDialogModel obj)
    {
        return obj.KioskAppearanceConfig.ProductModifier.TotalLabel;
    }

    /// <summary>
    /// Ends at the modifier's TotalLabel property, so a null total label still reports HasValue
    /// true.
    /// </summary>
    private static (global::Brimera.Objects.UIConfig.UITextConfig Value, bool HasValue) GetTotalLabel(global::SelvoLio.ViewModels.KioskConfigDialogModel obj)
    {
        if (obj is not null)
        {
            var appearance = obj.KioskAppearanceConfig;
            if (appearance is not null)
            {
                var modifier = appearance.ProductModifier;
                if (modifier is not null)
                {
                    return (modifier.TotalLabel, true);
                }
            }
        }

        return default;
    }

    /// <summary>
    /// Replaces the whole total label config; the new value may be null, which later makes the
    /// ForeColor, ConfigName and Text getters report false.
    /// </summary>
    private static void SetTotalLabel(global::SelvoLio.ViewModels.KioskConfigDialogModel obj, global::Brimera.Objects.UIConfig.UITextConfig value)
    {
        if (obj is not null)
        {
            var appearance = obj.KioskAppearanceConfig;
            if (appearance is not null)
            {
                var modifier = appearance.ProductModifier;
                if (modifier is not null)
                {
                    modifier.TotalLabel = value;
                    return;
                }
            }
        }
    }

    private static global::SelvoLio.ViewModels.KioskConfigDialogModel TotalLabelPart0(global::SelvoLio.ViewModels.KioskConfigDialogModel obj)
    {
        return obj;
    }

    private static object TotalLabelPart1(global::SelvoLio.ViewModels.KioskConfigDialogModel obj)
    {
        return obj.KioskAppearanceConfig;
    }

    private static object TotalLabelPart2(global::SelvoLio.ViewModels.KioskConfigDialogModel obj)
    {
        return obj.KioskAppearanceConfig.ProductModifier;
    }

    /// <summary>
    /// Returns the total label's ConfigName through the four-link null-checked walk.
    /// </summary>
    private static (string Value, bool HasValue) GetTotalLabelConfigName(global::SelvoLio.ViewModels.KioskConfigDialogModel obj)
    {
        if (obj is not null)
        {
            var appearance = obj.KioskAppearanceConfig;
            if (appearance is not null)
            {
                var modifier = appearance.ProductModifier;
                if (modifier is not null)
                {
                    var totalLabel = modifier.TotalLabel;
                    if (totalLabel is not null)
                    {
                        return (totalLabel.ConfigName, true);
                    }
                }
            }
        }

        return default;
    }

    /// <summary>
    /// Sets ConfigName on an existing total label only; a missing total label is not created.
    /// </summary>
    private static void SetTotalLabelConfigName(global::SelvoLio.ViewModels.KioskConfigDialogModel obj, string value)
    {
        if (obj is not null)
        {
            var appearance = obj.KioskAppearanceConfig;
            if (appearance is not null)
            {
                var modifier = appearance.ProductModifier;
                if (modifier is not null)
                {
                    var totalLabel = modifier.TotalLabel;
                    if (totalLabel is not null)
                    {
                        totalLabel.ConfigName = value;
                        return;
                    }
                }
            }
        }
    }

    private static global::SelvoLio.ViewModels.KioskConfigDialogModel TotalConfigNamePart0(global::SelvoLio.ViewModels.KioskConfigDialogModel obj)
    {
        return obj;
    }

    private static object TotalConfigNamePart1(global::SelvoLio.ViewModels.KioskConfigDialogModel obj)
    {
        return obj.KioskAppearanceConfig;
    }

    private static object TotalConfigNamePart2(global::SelvoLio.ViewModels.KioskConfigDialogModel obj)
    {
        return obj.KioskAppearanceConfig.ProductModifier;
    }

    private static object TotalConfigNamePart3(global::SelvoLio.ViewModels.KioskConfigDialogModel obj)
    {
        return obj.KioskAppearanceConfig.ProductModifier.TotalLabel;
    }

    /// <summary>
    /// Getter only, with no setter or Part steps, so the total label text is read here but never
    /// written back through this file.
    /// </summary>
    private static (string Value, bool HasValue) GetTotalLabelText(global::SelvoLio.ViewModels.KioskConfigDialogModel obj)
    {
        if (obj is not null)
        {
            var appearance = obj.KioskAppearanceConfig;
            if (appearance is not null)
            {
                var modifier = appearance.ProductModifier;
                if (modifier is not null)
                {
                    var totalLabel = modifier.TotalLabel;
                    if (totalLabel is not null)
                    {
                        return (totalLabel.Text, true);
                    }
                }
            }
        }

        return default;
    }

    /// <summary>
    /// Reads the item button's Capacity. If the chain breaks, the default pair carries the enum's
    /// default value with HasValue false, so the caller must check HasValue rather than the value.
    /// </summary>
    private static (global::Brimera.Objects.UIConfig.UIButtonCapacity Value, bool HasValue) GetProductItemButtonCapacity(global::SelvoLio.ViewModels.KioskConfigDialogModel obj)
    {
        if (obj is not null)
        {
            var appearance = obj.KioskAppearanceConfig;
            if (appearance is not null)
            {
                var modifier = appearance.ProductModifier;
                if (modifier is not null)
                {
                    var button = modifier.ProductItemButton;
                    if (button is not null)
                    {
                        return (button.Capacity, true);
                    }
                }
            }
        }

        return default;
    }

    /// <summary>
    /// Assigns the capacity enum as given with no range check; the write is skipped when the model,
    /// appearance config, modifier or button is null.
    /// </summary>
    private static void SetProductItemButtonCapacity(global::SelvoLio.ViewModels.KioskConfigDialogModel obj, global::Brimera.Objects.UIConfig.UIButtonCapacity value)
    {
        if (obj is not null)
        {
            var appearance = obj.KioskAppearanceConfig;
            if (appearance is not null)
            {
                var modifier = appearance.ProductModifier;
                if (modifier is not null)
                {
                    var button = modifier.ProductItemButton;
                    if (button is not null)
                    {
                        button.Capacity = value;
                        return;
                    }
                }
            }
        }
    }

    private static global::SelvoLio.ViewModels.KioskConfigDialogModel CapacityPart0(global::SelvoLio.ViewModels.KioskConfigDialogModel obj)
    {
        return obj;
    }

    private static object CapacityPart1(global::SelvoLio.ViewModels.KioskConfigDialogModel obj)
    {
        return obj.KioskAppearanceConfig;
    }

    private static object CapacityPart2(global::SelvoLio.ViewModels.KioskConfigDialogModel obj)
    {
        return obj.KioskAppearanceConfig.ProductModifier;
    }

    private static object CapacityPart3(global::SelvoLio.ViewModels.KioskConfigDialogModel obj)
    {
        return obj.KioskAppearanceConfig.ProductModifier.ProductItemButton;
    }

    /// <summary>
    /// Returns the modifier section's ProductItemButton itself; HasValue is true even if that
    /// button is null, and every item-button getter above then reports false.
    /// </summary>
    private static (global::Brimera.Objects.UIConfig.UIButtonConfig Value, bool HasValue) GetProductItemButton(global::SelvoLio.ViewModels.KioskConfigDialogModel obj)
    {
        if (obj is not null)
        {
            var appearance = obj.KioskAppearanceConfig;
            if (appearance is not null)
            {
                var modifier = appearance.ProductModifier;
                if (modifier is not null)
                {
                    return (modifier.ProductItemButton, true);
                }
            }
        }

        return default;
    }

    /// <summary>
    /// Replaces the whole item button config. Image, text and capacity are properties of that
    /// object, so they change together with it, and a null value stops all of their writes.
    /// </summary>
    private static void SetProductItemButton(global::SelvoLio.ViewModels.KioskConfigDialogModel obj, global::Brimera.Objects.UIConfig.UIButtonConfig value)
    {
        if (obj is not null)
        {
            var appearance = obj.KioskAppearanceConfig;
            if (appearance is not null)
            {
                var modifier = appearance.ProductModifier;
                if (modifier is not null)
                {
                    modifier.ProductItemButton = value;
                    return;
                }
            }
        }
    }

    /// <summary>
    /// Only three Part steps exist here because the path ends at the modifier section's
    /// ProductItemButton property.
    /// </summary>
    private static global::SelvoLio.ViewModels.KioskConfigDialogModel ProductItemButtonPart0(global::SelvoLio.ViewModels.KioskConfigDialogModel obj)
    {
        return obj;
    }

    private static object ProductItemButtonPart1(global::SelvoLio.ViewModels.KioskConfigDialogModel obj)
    {
        return obj.KioskAppearanceConfig;
    }

    private static object ProductItemButtonPart2(global::SelvoLio.ViewModels.KioskConfigDialogModel obj)
    {
        return obj.KioskAppearanceConfig.ProductModifier;
    }
}
