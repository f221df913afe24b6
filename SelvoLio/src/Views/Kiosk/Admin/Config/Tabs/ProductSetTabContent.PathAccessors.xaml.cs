/*
 * Exposes each product-set appearance setting of a KioskConfigDialogModel, and the model's image,
 * text and border commands, as static accessor functions. Getters return a tuple of the value and
 * a flag. The flag is true only when every object on the path up to the owner of the value exists;
 * otherwise the tuple is its default. Setters follow the same null-conditional path and do nothing
 * when any link is missing. Each group of Source methods returns the objects along one path in
 * order from the root, one level deeper per method. Several groups read and write the same
 * ProductSet.Image and ProductSet.TitleModifier objects, so a change made through one group is
 * seen by all the others.
 */
using SelvoLio.ViewModels;
using Brimera.Objects.Kiosk;
using Brimera.Objects.UIConfig;
using CommunityToolkit.Mvvm.Input;

namespace SelvoLio.Views.Kiosk.Admin.Config.Tabs;

public partial class ProductSetTabContent : ScrollView
{
    // Product set image: configuration name
    private static void SetImageConfigName(KioskConfigDialogModel model, string value)
    {
        // If the model, its appearance config, its product set or its image is null, the chain
        // yields null and the assignment is skipped silently, with no exception and no result to
        // tell the caller it was lost.
        var image = model?.KioskAppearanceConfig?.ProductSet?.Image;
        if (image != null)
        {
            image.ConfigName = value;
        }
    }

    /// <summary>
    /// The first of four Source methods for the image's ConfigName path: model, then
    /// KioskAppearanceConfig, then ProductSet, then Image.
    /// </summary>
    private static object ImageConfigNameSourceModel(KioskConfigDialogModel model)
    {
        return model;
    }

    /// <summary>
    /// The model is dereferenced without a null check, so a null model throws
    /// NullReferenceException here, unlike the getters and setters.
    /// </summary>
    private static object ImageConfigNameSourceAppearance(KioskConfigDialogModel model)
    {
        return model.KioskAppearanceConfig;
    }

    private static object ImageConfigNameSourceProductSet(KioskConfigDialogModel model)
    {
        return model.KioskAppearanceConfig.ProductSet;
    }

    /// <summary>
    /// Needs both KioskAppearanceConfig and ProductSet to be non-null, or it throws; Image itself
    /// may come back null.
    /// </summary>
    private static object ImageConfigNameSourceImage(KioskConfigDialogModel model)
    {
        return model.KioskAppearanceConfig.ProductSet.Image;
    }

    // Open image configuration command
    private static (IAsyncRelayCommand<UIImageConfig>, bool) GetOpenImageConfigurationCommand(KioskConfigDialogModel model)
    {
        // Only the model is checked, so a null command property is still returned with a true
        // flag.
        if (model != null)
        {
            return (model.OpenUIImageConfigurationCommand, true);
        }
        // default here is (null, false), which callers cannot confuse with a resolved path because
        // the flag is false.
        return default;
    }

    private static object OpenImageConfigurationCommandSourceModel(KioskConfigDialogModel model)
    {
        return model;
    }

    // Product set image (open configuration parameter)
    private static (UIImageConfig, bool) GetImage1(KioskConfigDialogModel model)
    {
        // The path stops at ProductSet because Image is the value itself. If ProductSet exists but
        // Image is null, the result is (null, true): the flag says the owner was reached, not that
        // an image is set.
        var productSet = model?.KioskAppearanceConfig?.ProductSet;
        if (productSet != null)
        {
            return (productSet.Image, true);
        }
        return default;
    }

    /// <summary>
    /// This replaces the whole Image object, so the ConfigName and Capacity accessors then act on
    /// the new instance. Example: after SetImage1(model, null), GetImageCapacity returns (default,
    /// false) and SetImageCapacity does nothing.
    /// </summary>
    private static void SetImage1(KioskConfigDialogModel model, UIImageConfig value)
    {
        var productSet = model?.KioskAppearanceConfig?.ProductSet;
        if (productSet != null)
        {
            productSet.Image = value;
        }
    }

    private static object Image1SourceModel(KioskConfigDialogModel model)
    {
        return model;
    }

    private static object Image1SourceAppearance(KioskConfigDialogModel model)
    {
        return model.KioskAppearanceConfig;
    }

    /// <summary>
    /// This chain has three links, one fewer than the ConfigName and Capacity chains, since it ends
    /// at the object that owns Image.
    /// </summary>
    private static object Image1SourceProductSet(KioskConfigDialogModel model)
    {
        return model.KioskAppearanceConfig.ProductSet;
    }

    // Product set image: capacity
    private static (UIImageCapacity, bool) GetImageCapacity(KioskConfigDialogModel model)
    {
        // This reads one level deeper than GetImage1, so a missing Image gives a false flag here,
        // where GetImage1 gives (null, true).
        var image = model?.KioskAppearanceConfig?.ProductSet?.Image;
        if (image != null)
        {
            return (image.Capacity, true);
        }
        // The first item is default(UIImageCapacity), which is null or zero depending on that
        // type, so check the flag before using it.
        return default;
    }

    private static void SetImageCapacity(KioskConfigDialogModel model, UIImageCapacity value)
    {
        // Same silent no-op as the other setters when any link up to Image is null.
        var image = model?.KioskAppearanceConfig?.ProductSet?.Image;
        if (image != null)
        {
            image.Capacity = value;
        }
    }

    private static object ImageCapacitySourceModel(KioskConfigDialogModel model)
    {
        return model;
    }

    private static object ImageCapacitySourceAppearance(KioskConfigDialogModel model)
    {
        return model.KioskAppearanceConfig;
    }

    private static object ImageCapacitySourceProductSet(KioskConfigDialogModel model)
    {
        return model.KioskAppearanceConfig.ProductSet;
    }

    private static object ImageCapacitySourceImage(KioskConfigDialogModel model)
    {
        // Throws if KioskAppearanceConfig or ProductSet is null; returns null if only Image is
        // null.
        return model.KioskAppearanceConfig.ProductSet.Image;
    }

    // Product set image
    private static (UIImageConfig, bool) GetImage2(KioskConfigDialogModel model)
    {
        // Reads the same ProductSet.Image as GetImage1, GetImage3 and GetImage4, so all four
        // always return the same instance for a given model.
        var productSet = model?.KioskAppearanceConfig?.ProductSet;
        if (productSet != null)
        {
            return (productSet.Image, true);
        }
        return default;
    }

    /// <summary>
    /// Writing through this setter changes the value that every other Image getter and Image-level
    /// accessor in this class sees.
    /// </summary>
    private static void SetImage2(KioskConfigDialogModel model, UIImageConfig value)
    {
        var productSet = model?.KioskAppearanceConfig?.ProductSet;
        if (productSet != null)
        {
            productSet.Image = value;
        }
    }

    private static object Image2SourceModel(KioskConfigDialogModel model)
    {
        return model;
    }

    private static object Image2SourceAppearance(KioskConfigDialogModel model)
    {
        return model.KioskAppearanceConfig;
    }

    private static object Image2SourceProductSet(KioskConfigDialogModel model)
    {
        return model.KioskAppearanceConfig.ProductSet;
    }

    // Reset image command
    private static (IAsyncRelayCommand<UIImageConfig>, bool) GetResetImageCommand(KioskConfigDialogModel model)
    {
        // Returns the model's ResetUIImageCommand; the flag depends only on the model being
        // non-null.
        if (model != null)
        {
            return (model.ResetUIImageCommand, true);
        }
        return default;
    }

    private static object ResetImageCommandSourceModel(KioskConfigDialogModel model)
    {
        return model;
    }

    // Product set image (reset parameter)
    private static (UIImageConfig, bool) GetImage3(KioskConfigDialogModel model)
    {
        // Same path and result rules as GetImage1, including (null, true) when ProductSet exists
        // but has no image.
        var productSet = model?.KioskAppearanceConfig?.ProductSet;
        if (productSet != null)
        {
            return (productSet.Image, true);
        }
        return default;
    }

    /// <summary>
    /// Replaces ProductSet.Image for every accessor group, not only this one.
    /// </summary>
    private static void SetImage3(KioskConfigDialogModel model, UIImageConfig value)
    {
        var productSet = model?.KioskAppearanceConfig?.ProductSet;
        if (productSet != null)
        {
            productSet.Image = value;
        }
    }

    private static object Image3SourceModel(KioskConfigDialogModel model)
    {
        return model;
    }

    private static object Image3SourceAppearance(KioskConfigDialogModel model)
    {
        return model.KioskAppearanceConfig;
    }

    /// <summary>
    /// Dereferences the model and its appearance config without checks; a null in either throws.
    /// </summary>
    private static object Image3SourceProductSet(KioskConfigDialogModel model)
    {
        return model.KioskAppearanceConfig.ProductSet;
    }

    // Select image command
    private static (IAsyncRelayCommand<UIImageConfig>, bool) GetSelectImageCommand(KioskConfigDialogModel model)
    {
        // Returns SelectUIImageCommand under the same rule: (command, true) for a non-null model,
        // else (null, false).
        if (model != null)
        {
            return (model.SelectUIImageCommand, true);
        }
        return default;
    }

    private static object SelectImageCommandSourceModel(KioskConfigDialogModel model)
    {
        return model;
    }

    // Product set image (select parameter)
    private static (UIImageConfig, bool) GetImage4(KioskConfigDialogModel model)
    {
        // Identical in behaviour to the other Image getters; the value is shared.
        var productSet = model?.KioskAppearanceConfig?.ProductSet;
        if (productSet != null)
        {
            return (productSet.Image, true);
        }
        return default;
    }

    private static void SetImage4(KioskConfigDialogModel model, UIImageConfig value)
    {
        // Silently ignored when the model, appearance config or product set is null.
        var productSet = model?.KioskAppearanceConfig?.ProductSet;
        if (productSet != null)
        {
            productSet.Image = value;
        }
    }

    private static object Image4SourceModel(KioskConfigDialogModel model)
    {
        return model;
    }

    private static object Image4SourceAppearance(KioskConfigDialogModel model)
    {
        return model.KioskAppearanceConfig;
    }

    private static object Image4SourceProductSet(KioskConfigDialogModel model)
    {
        return model.KioskAppearanceConfig.ProductSet;
    }

    // Open text configuration command (title)
    private static (IAsyncRelayCommand<UITextConfig>, bool) GetOpenTitleTextConfigurationCommand(KioskConfigDialogModel model)
    {
        // This returns the same OpenUITextConfigurationCommand instance as
        // GetOpenTextConfigurationCommand.
        if (model != null)
        {
            return (model.OpenUITextConfigurationCommand, true);
        }
        return default;
    }

    private static object OpenTitleTextConfigurationCommandSourceModel(KioskConfigDialogModel model)
    {
        return model;
    }

    // Title modifier: fore color
    private static (string, bool) GetTitleForeColor(KioskConfigDialogModel model)
    {
        // The path runs to TitleModifier, so the flag is false when the title modifier is missing.
        var titleModifier = model?.KioskAppearanceConfig?.ProductSet?.TitleModifier;
        if (titleModifier != null)
        {
            // ForeColor is a plain string with no parsing or validation here; a null or empty
            // color is still returned with true.
            return (titleModifier.ForeColor, true);
        }
        return default;
    }

    private static void SetTitleForeColor(KioskConfigDialogModel model, string value)
    {
        var titleModifier = model?.KioskAppearanceConfig?.ProductSet?.TitleModifier;
        if (titleModifier != null)
        {
            // The string is stored as given, with no format check.
            titleModifier.ForeColor = value;
        }
    }

    private static object TitleForeColorSourceModel(KioskConfigDialogModel model)
    {
        return model;
    }

    private static object TitleForeColorSourceAppearance(KioskConfigDialogModel model)
    {
        return model.KioskAppearanceConfig;
    }

    private static object TitleForeColorSourceProductSet(KioskConfigDialogModel model)
    {
        return model.KioskAppearanceConfig.ProductSet;
    }

    private static object TitleForeColorSourceTitleModifier(KioskConfigDialogModel model)
    {
        // Throws if KioskAppearanceConfig or ProductSet is null; may return null when only
        // TitleModifier is null.
        return model.KioskAppearanceConfig.ProductSet.TitleModifier;
    }

    // Title modifier
    private static (UITextConfig, bool) GetTitleModifier(KioskConfigDialogModel model)
    {
        // The result is (null, true) when ProductSet exists but TitleModifier is null, the same
        // rule as the Image getters.
        var productSet = model?.KioskAppearanceConfig?.ProductSet;
        if (productSet != null)
        {
            return (productSet.TitleModifier, true);
        }
        return default;
    }

    /// <summary>
    /// Replacing TitleModifier changes the object behind GetTitleForeColor, GetTitleConfigName and
    /// GetTitleText. Setting it to null makes those getters return a false flag and their setters
    /// do nothing.
    /// </summary>
    private static void SetTitleModifier(KioskConfigDialogModel model, UITextConfig value)
    {
        var productSet = model?.KioskAppearanceConfig?.ProductSet;
        if (productSet != null)
        {
            productSet.TitleModifier = value;
        }
    }

    private static object TitleModifierSourceModel(KioskConfigDialogModel model)
    {
        return model;
    }

    private static object TitleModifierSourceAppearance(KioskConfigDialogModel model)
    {
        return model.KioskAppearanceConfig;
    }

    private static object TitleModifierSourceProductSet(KioskConfigDialogModel model)
    {
        return model.KioskAppearanceConfig.ProductSet;
    }

    // Title modifier: configuration name
    private static (string, bool) GetTitleConfigName(KioskConfigDialogModel model)
    {
        // Same null rules as GetTitleForeColor; a null ConfigName on an existing modifier is
        // returned with true.
        var titleModifier = model?.KioskAppearanceConfig?.ProductSet?.TitleModifier;
        if (titleModifier != null)
        {
            return (titleModifier.ConfigName, true);
        }
        return default;
    }

    private static void SetTitleConfigName(KioskConfigDialogModel model, string value)
    {
        // Dropped silently when any link up to TitleModifier is null.
        var titleModifier = model?.KioskAppearanceConfig?.ProductSet?.TitleModifier;
        if (titleModifier != null)
        {
            titleModifier.ConfigName = value;
        }
    }

    private static object TitleConfigNameSourceModel(KioskConfigDialogModel model)
    {
        return model;
    }

    private static object TitleConfigNameSourceAppearance(KioskConfigDialogModel model)
    {
        return model.KioskAppearanceConfig;
    }

    private static object TitleConfigNameSourceProductSet(KioskConfigDialogModel model)
    {
        return model.KioskAppearanceConfig.ProductSet;
    }

    private static object TitleConfigNameSourceTitleModifier(KioskConfigDialogModel model)
    {
        return model.KioskAppearanceConfig.ProductSet.TitleModifier;
    }

    // Title modifier: text
    private static (string, bool) GetTitleText(KioskConfigDialogModel model)
    {
        // Returns the modifier's Text under the same path rule as the other TitleModifier members.
        var titleModifier = model?.KioskAppearanceConfig?.ProductSet?.TitleModifier;
        if (titleModifier != null)
        {
            return (titleModifier.Text, true);
        }
        return default;
    }

    private static void SetTitleText(KioskConfigDialogModel model, string value)
    {
        // The text is written as given; no trimming or length check happens here.
        var titleModifier = model?.KioskAppearanceConfig?.ProductSet?.TitleModifier;
        if (titleModifier != null)
        {
            titleModifier.Text = value;
        }
    }

    private static object TitleTextSourceModel(KioskConfigDialogModel model)
    {
        return model;
    }

    private static object TitleTextSourceAppearance(KioskConfigDialogModel model)
    {
        return model.KioskAppearanceConfig;
    }

    private static object TitleTextSourceProductSet(KioskConfigDialogModel model)
    {
        return model.KioskAppearanceConfig.ProductSet;
    }

    private static object TitleTextSourceTitleModifier(KioskConfigDialogModel model)
    {
        return model.KioskAppearanceConfig.ProductSet.TitleModifier;
    }

    // Open text configuration command (second)
    private static (IAsyncRelayCommand<UITextConfig>, bool) GetOpenTextConfigurationCommand(KioskConfigDialogModel model)
    {
        // Same command and the same null handling as GetOpenTitleTextConfigurationCommand.
        if (model != null)
        {
            return (model.OpenUITextConfigurationCommand, true);
        }
        return default;
    }

    private static object OpenTextConfigurationCommandSourceModel(KioskConfigDialogModel model)
    {
        return model;
    }

    // Step indicator: configuration name
    private static (string, bool) GetStepIndicatorConfigName(KioskConfigDialogModel model)
    {
        // The path ends at StepIndicator, so the flag is false when the product set has no step
        // indicator.
        var stepIndicator = model?.KioskAppearanceConfig?.ProductSet?.StepIndicator;
        if (stepIndicator != null)
        {
            return (stepIndicator.ConfigName, true);
        }
        return default;
    }

    private static void SetStepIndicatorConfigName(KioskConfigDialogModel model, string value)
    {
        // A missing StepIndicator makes this a no-op; this code never creates one.
        var stepIndicator = model?.KioskAppearanceConfig?.ProductSet?.StepIndicator;
        if (stepIndicator != null)
        {
            stepIndicator.ConfigName = value;
        }
    }

    private static object StepIndicatorConfigNameSourceModel(KioskConfigDialogModel model)
    {
        return model;
    }

    private static object StepIndicatorConfigNameSourceAppearance(KioskConfigDialogModel model)
    {
        return model.KioskAppearanceConfig;
    }

    private static object StepIndicatorConfigNameSourceProductSet(KioskConfigDialogModel model)
    {
        return model.KioskAppearanceConfig.ProductSet;
    }

    private static object StepIndicatorConfigNameSourceStepIndicator(KioskConfigDialogModel model)
    {
        // Requires KioskAppearanceConfig and ProductSet to be non-null; StepIndicator may be
        // returned null.
        return model.KioskAppearanceConfig.ProductSet.StepIndicator;
    }

    // Open border configuration command
    private static (IAsyncRelayCommand<UIBorderConfig>, bool) GetOpenBorderConfigurationCommand(KioskConfigDialogModel model)
    {
        // Returns OpenUIBorderConfigurationCommand whenever the model is non-null, even if that
        // property is null.
        if (model != null)
        {
            return (model.OpenUIBorderConfigurationCommand, true);
        }
        return default;
    }

    private static object OpenBorderConfigurationCommandSourceModel(KioskConfigDialogModel model)
    {
        return model;
    }

    // Step indicator: border
    private static (UIBorderConfig, bool) GetStepIndicatorBorder(KioskConfigDialogModel model)
    {
        // A null Border on an existing StepIndicator is returned as (null, true), since the flag
        // only covers the path up to StepIndicator.
        var stepIndicator = model?.KioskAppearanceConfig?.ProductSet?.StepIndicator;
        if (stepIndicator != null)
        {
            return (stepIndicator.Border, true);
        }
        // This is (null, false) when the model, appearance config, product set or step indicator
        // is missing.
        return default;
    }
}
