/*
 * Gives the UITextDialog page static accessor functions that read from or write to a
 * UITextDialogModel and its TextConfig, each taking the view model as its only input. Three shapes
 * recur: functions that return the view model itself, functions that return viewModel.TextConfig,
 * and value getters that return a tuple whose second item says whether the path resolved. Value
 * setters follow the same route and write straight into the UITextConfig instance, doing nothing
 * when the model or its config is null. The per-language font attribute, decoration and size
 * accessors all reach the same three TextConfig properties, so a value written through one
 * language is what every other language reads back.
 */
using Brimera.Objects.UIConfig;
using SelvoLio.ViewModels;
using CommunityToolkit.Mvvm.Input;
using Microsoft.Maui.Controls;

namespace SelvoLio.Views;

public partial class UITextDialog : ContentPage
{
    #region Private Methods
    /// <summary>
    /// A null view model yields default, that is (null, false). Otherwise the command comes back
    /// with true, so callers test the second item rather than checking the command for null.
    /// </summary>
    private static (IAsyncRelayCommand, bool) GenerateAIPromptCommand(UITextDialogModel viewModel)
    {
        return viewModel is not null ? (viewModel.GenerateAIPromptCommand, true) : default;
    }

	/// <summary>
	/// Precondition: viewModel must not be null. Unlike the tuple getters, this has no
	/// null-conditional, so a null argument throws NullReferenceException. A null TextConfig is
	/// passed through as null.
	/// </summary>
	private static UITextConfig? TextConfig(UITextDialogModel viewModel)
	{
	    return viewModel.TextConfig;
    }

	/// <summary>
	/// The flag pair keeps apart two cases that a single bool would merge. (false, false) means
	/// there was no view model, while (false, true) means a model exists but reports CanEditText as
	/// false.
	/// </summary>
	private static (bool, bool) CanEditText(UITextDialogModel viewModel)
	{
	    return viewModel is not null ? (viewModel.CanEditText, true) : default;
    }
	
	/// <summary>
	/// Returns its argument unchanged, null included. It performs no check and serves only as the
	/// first step of a path whose later steps go through TextConfig.
	/// </summary>
	private static UITextDialogModel? EditableModel(UITextDialogModel viewModel)
	{
	    return viewModel;
	}
	
	/// <summary>
	/// Both a null view model and a null TextConfig fail the pattern match and give (null, false).
	/// A matched config returns true even when FontAttributes itself is null, so an unset attribute
	/// still counts as a resolved read.
	/// </summary>
	private static (EUIFontAttributes?, bool) FontAttributes(UITextDialogModel viewModel)
	{
	    return viewModel?.TextConfig is UITextConfig textConfig ? (textConfig.FontAttributes, true) : default;
	}

	/// <summary>
	/// Writes through to the same UITextConfig instance the model holds, so anything reading that
	/// TextConfig sees the change. When either link in the path is null, the value is dropped
	/// without error.
	/// </summary>
	private static void FontAttributes(UITextDialogModel viewModel, EUIFontAttributes? attributes)
	{
	    if (viewModel?.TextConfig is UITextConfig textConfig)
	    {
	        textConfig.FontAttributes = attributes;
	    }
	}

	private static UITextDialogModel? FontSizeModel(UITextDialogModel viewModel)
	{
	    return viewModel;
	}

	/// <summary>
	/// Has the same precondition as TextConfig: a null view model throws here.
	/// </summary>
	private static UITextConfig? FontAttributesConfig(UITextDialogModel viewModel)
	{
	    return viewModel.TextConfig;
	}

	/// <summary>
	/// Reads FontSizeOrDefault rather than a raw size, so the first item is whatever fallback that
	/// property supplies. With no model or no config the result is (0.0, false), and 0.0 must not
	/// be taken as a real size without checking the flag.
	/// </summary>
	private static (double, bool) FontSize(UITextDialogModel viewModel)
	{
	    return viewModel?.TextConfig is UITextConfig textConfig ? (textConfig.FontSizeOrDefault, true) : default;
	}

	private static UITextDialogModel? LanguageCommandsModel(UITextDialogModel viewModel)
	{
	    return viewModel;
	}

	private static UITextConfig? LanguageCommandsConfig(UITextDialogModel viewModel)
	{
	    return viewModel.TextConfig;
	}

	/// <summary>
	/// Uses the same null handling as GenerateAIPromptCommand but is typed as a synchronous
	/// IRelayCommand. A null model gives (null, false).
	/// </summary>
	private static (IRelayCommand, bool) SelectTextFRCommand(UITextDialogModel viewModel)
	{
	    return viewModel is not null ? (viewModel.SelectTextFRCommand, true) : default;
	}
	
	private static UITextDialogModel? TextFRModel(UITextDialogModel viewModel)
	{
	    return viewModel;
	}

	/// <summary>
	/// Example: with TextConfig present and TextFR null, the result is (null, true). With
	/// TextConfig missing, it is (null, false). Only the flag tells an empty translation from an
	/// unreachable one.
	/// </summary>
	private static (string?, bool) TextFR(UITextDialogModel viewModel)
	{
	    return viewModel?.TextConfig is UITextConfig textConfig ? (textConfig.TextFR, true) : default;
	}

	/// <summary>
	/// Assigns null as readily as text, so passing null clears the French text rather than being
	/// ignored. Only a missing model or config turns this into a no-op.
	/// </summary>
	private static void TextFR(UITextDialogModel viewModel, string? textFR)
	{
	    if (viewModel?.TextConfig is UITextConfig textConfig)
	    {
	        textConfig.TextFR = textFR;
	    }
	}

	private static UITextDialogModel? TextDecorationsModel(UITextDialogModel viewModel)
	{
	    return viewModel;
	}

	private static UITextConfig? TextDecorationsConfig(UITextDialogModel viewModel)
	{
	    return viewModel.TextConfig;
	}

	/// <summary>
	/// Follows the same tuple rule as FontAttributes: (null, false) only when the path breaks, and
	/// (null, true) when decorations are simply unset.
	/// </summary>
	private static (EUITextDecorations?, bool) TextDecorations(UITextDialogModel viewModel)
	{
	    return viewModel?.TextConfig is UITextConfig textConfig ? (textConfig.TextDecorations, true) : default;
	}
	
	private static void TextDecorations(UITextDialogModel viewModel, EUITextDecorations? decorations)
	{
	    if (viewModel?.TextConfig is UITextConfig textConfig)
	    {
	        textConfig.TextDecorations = decorations;
	    }
	}

	private static UITextDialogModel? FontAttributesModelFR(UITextDialogModel viewModel)
	{
	    return viewModel;
	}
	
	private static UITextConfig? FontAttributesConfigFR(UITextDialogModel viewModel)
	{
	    return viewModel.TextConfig;
	}

	/// <summary>
	/// Reads the shared FontAttributes property, not a French-specific one. FontAttributes,
	/// FontAttributesEN and FontAttributesES return the identical value for the same model.
	/// </summary>
	private static (EUIFontAttributes?, bool) FontAttributesFR(UITextDialogModel viewModel)
	{
	    return viewModel?.TextConfig is UITextConfig textConfig ? (textConfig.FontAttributes, true) : default;
	}

	/// <summary>
	/// Writing here also changes what the base, EN and ES font attribute getters return, since all
	/// of them target textConfig.FontAttributes.
	/// </summary>
	private static void FontAttributesFR(UITextDialogModel viewModel, EUIFontAttributes? attributes)
	{
	    if (viewModel?.TextConfig is UITextConfig textConfig)
	    {
	        textConfig.FontAttributes = attributes;
	    }
	}

    private static UITextDialogModel? FontSizeModelFR(UITextDialogModel viewModel)
    {
        return viewModel;
    }

    private static UITextConfig? FontAttributesConfigFR2(UITextDialogModel viewModel)
    {
        return viewModel.TextConfig;
    }

    /// <summary>
    /// Returns the same FontSizeOrDefault as FontSize, FontSizeEN and FontSizeES. There is one size
    /// per TextConfig, not one per language.
    /// </summary>
    private static (double, bool) FontSizeFR(UITextDialogModel viewModel)
    {
        return viewModel?.TextConfig is UITextConfig textConfig ? (textConfig.FontSizeOrDefault, true) : default;
    }

    private static UITextDialogModel? LanguageCommandsModelEN(UITextDialogModel viewModel)
    {
        return viewModel;
    }

    private static UITextConfig? LanguageCommandsConfigEN(UITextDialogModel viewModel)
    {
        return viewModel.TextConfig;
    }

    /// <summary>
    /// A null model gives (null, false). Otherwise the English selection command is returned with
    /// true.
    /// </summary>
    private static (IRelayCommand, bool) SelectTextENCommand(UITextDialogModel viewModel)
    {
        return viewModel is not null ? (viewModel.SelectTextENCommand, true) : default;
    }

    private static UITextDialogModel? TextENModel(UITextDialogModel viewModel)
    {
        return viewModel;
    }

    private static (string?, bool) TextEN(UITextDialogModel viewModel)
    {
        return viewModel?.TextConfig is UITextConfig textConfig ? (textConfig.TextEN, true) : default;
    }

    /// <summary>
    /// Touches only TextEN. The other language texts on the same config stay as they were.
    /// </summary>
    private static void TextEN(UITextDialogModel viewModel, string? textEN)
    {
        if (viewModel?.TextConfig is UITextConfig textConfig)
        {
            textConfig.TextEN = textEN;
        }
    }

    private static UITextDialogModel? TextDecorationsModelEN(UITextDialogModel viewModel)
    {
        return viewModel;
    }

    private static UITextConfig? TextDecorationsConfigEN(UITextDialogModel viewModel)
    {
        return viewModel.TextConfig;
    }

    private static (EUITextDecorations?, bool) TextDecorationsEN(UITextDialogModel viewModel)
    {
        return viewModel?.TextConfig is UITextConfig textConfig ? (textConfig.TextDecorations, true) : default;
    }

    /// <summary>
    /// Shares textConfig.TextDecorations with the base, FR, ES and DE decoration setters, so the
    /// last write wins for every language.
    /// </summary>
    private static void TextDecorationsEN(UITextDialogModel viewModel, EUITextDecorations? decorations)
    {
        if (viewModel?.TextConfig is UITextConfig textConfig)
        {
            textConfig.TextDecorations = decorations;
        }
    }

    private static UITextConfig? FontAttributesConfigEN(UITextDialogModel viewModel)
    {
        return viewModel.TextConfig;
    }

    private static UITextDialogModel? FontAttributesModelEN(UITextDialogModel viewModel)
    {
        return viewModel;
    }

    private static (EUIFontAttributes?, bool) FontAttributesEN(UITextDialogModel viewModel)
    {
        return viewModel?.TextConfig is UITextConfig textConfig ? (textConfig.FontAttributes, true) : default;
    }

    private static void FontAttributesEN(UITextDialogModel viewModel, EUIFontAttributes? attributes)
    {
        if (viewModel?.TextConfig is UITextConfig textConfig)
        {
            textConfig.FontAttributes = attributes;
        }
    }

    /// <summary>
    /// Like the other Config accessors, this requires a non-null view model and throws on null.
    /// </summary>
    private static UITextConfig? FontAttributesConfigEN2(UITextDialogModel viewModel)
    {
        return viewModel.TextConfig;
    }

    private static UITextDialogModel? FontSizeModelEN(UITextDialogModel viewModel)
    {
        return viewModel;
    }

    private static (double, bool) FontSizeEN(UITextDialogModel viewModel)
    {
        return viewModel?.TextConfig is UITextConfig textConfig ? (textConfig.FontSizeOrDefault, true) : default;
    }

    private static UITextDialogModel? LanguageCommandsModelES(UITextDialogModel viewModel)
    {
        return viewModel;
    }

    private static UITextConfig? LanguageCommandsConfigES(UITextDialogModel viewModel)
    {
        return viewModel.TextConfig;
    }

    private static (IRelayCommand, bool) SelectTextESCommand(UITextDialogModel viewModel)
    {
        return viewModel is not null ? (viewModel.SelectTextESCommand, true) : default;
    }

    private static UITextDialogModel? TextESModel(UITextDialogModel viewModel)
    {
        return viewModel;
    }

    private static (string?, bool) TextES(UITextDialogModel viewModel)
    {
        return viewModel?.TextConfig is UITextConfig textConfig ? (textConfig.TextES, true) : default;
    }

    /// <summary>
    /// Follows the same write-through rule as TextFR: null clears the Spanish text, and a broken
    /// path is ignored.
    /// </summary>
    private static void TextES(UITextDialogModel viewModel, string? textES)
    {
        if (viewModel?.TextConfig is UITextConfig textConfig)
        {
            textConfig.TextES = textES;
        }
    }

    private static UITextDialogModel? TextDecorationsModelES(UITextDialogModel viewModel)
    {
        return viewModel;
    }

    private static UITextConfig? TextDecorationsConfigES(UITextDialogModel viewModel)
    {
        return viewModel.TextConfig;
    }

    private static (EUITextDecorations?, bool) TextDecorationsES(UITextDialogModel viewModel)
    {
        return viewModel?.TextConfig is UITextConfig textConfig ? (textConfig.TextDecorations, true) : default;
    }

    private static void TextDecorationsES(UITextDialogModel viewModel, EUITextDecorations? decorations)
    {
        if (viewModel?.TextConfig is UITextConfig textConfig)
        {
            textConfig.TextDecorations = decorations;
        }
    }

    private static UITextDialogModel? FontAttributesModelES(UITextDialogModel viewModel)
    {
        return viewModel;
    }

    private static UITextConfig? FontAttributesConfigES(UITextDialogModel viewModel)
    {
        return viewModel.TextConfig;
    }

    private static (EUIFontAttributes?, bool) FontAttributesES(UITextDialogModel viewModel)
    {
        return viewModel?.TextConfig is UITextConfig textConfig ? (textConfig.FontAttributes, true) : default;
    }
    
    /// <summary>
    /// Targets the shared FontAttributes property, so a Spanish-side change is visible through the
    /// FR and EN getters too.
    /// </summary>
    private static void FontAttributesES(UITextDialogModel viewModel, EUIFontAttributes? attributes)
    {
        if (viewModel?.TextConfig is UITextConfig textConfig)
        {
            textConfig.FontAttributes = attributes;
        }
    }

    private static UITextConfig? FontAttributesConfigES2(UITextDialogModel viewModel)
    {
        return viewModel.TextConfig;
    }

    private static UITextDialogModel? FontSizeModelES(UITextDialogModel viewModel)
    {
        return viewModel;
    }

    private static (double, bool) FontSizeES(UITextDialogModel viewModel)
    {
        return viewModel?.TextConfig is UITextConfig textConfig ? (textConfig.FontSizeOrDefault, true) : default;
    }

    private static UITextDialogModel? LanguageCommandDEModel(UITextDialogModel viewModel)
    {
        return viewModel;
    }

    private static UITextConfig? LanguageCommandsConfigDE(UITextDialogModel viewModel)
    {
        return viewModel.TextConfig;
    }

    /// <summary>
    /// A null model gives (null, false). Otherwise the German selection command is returned with
    /// true.
    /// </summary>
    private static (IRelayCommand, bool) SelectTextDECommand(UITextDialogModel viewModel)
    {
        return viewModel is not null ? (viewModel.SelectTextDECommand, true) : default;
    }

    private static UITextDialogModel? TextDEModel(UITextDialogModel viewModel)
    {
        return viewModel;
    }

    private static (string?, bool) TextDE(UITextDialogModel viewModel)
    {
        return viewModel?.TextConfig is UITextConfig textConfig ? (textConfig.TextDE, true) : default;
    }

    /// <summary>
    /// Writes only TextDE, and a null textDE is stored as null.
    /// </summary>
    private static void TextDE(UITextDialogModel viewModel, string? textDE)
    {
        if (viewModel?.TextConfig is UITextConfig textConfig)
        {
            textConfig.TextDE = textDE;
        }
    }

    private static UITextDialogModel? TextDecorationsModelDE(UITextDialogModel viewModel)
    {
        return viewModel;
    }

    private static UITextConfig? TextDecorationsConfigDE(UITextDialogModel viewModel)
    {
        return viewModel.TextConfig;
    }

    private static (EUITextDecorations?, bool) TextDecorationsDE(UITextDialogModel viewModel)
    {
        return viewModel?.TextConfig is UITextConfig textConfig ? (textConfig.TextDecorations, true) : default;
    }

    /// <summary>
    /// Targets the shared TextDecorations property, like every other decorations setter.
    /// </summary>
    private static void TextDecorationsDE(UITextDialogModel viewModel, EUITextDecorations? decorations)
    {
        if (viewModel?.TextConfig is UITextConfig textConfig)
        {
            textConfig.TextDecorations = decorations;
        }
    }

    private static UITextDialogModel? FontAttributesModelDE(UITextDialogModel viewModel)
    {
        return viewModel;
    }

    /// <summary>
    /// Requires a non-null view model and returns the same TextConfig object as every other Config
    /// accessor.
    /// </summary>
    private static UITextConfig? FontAttributesConfigDE(UITextDialogModel viewModel)
    {
        return viewModel.TextConfig;
    }

    /// <summary>
    /// Returns its argument unchanged, null included. Any null check on this path is left to the
    /// tuple getters such as GenerateAIPromptCommand.
    /// </summary>
    private static UITextDialogModel? GenerateAIPromptModel(UITextDialogModel viewModel)
    {
        return viewModel;
    }

    #endregion
}
