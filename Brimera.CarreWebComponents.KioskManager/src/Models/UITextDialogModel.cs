/*
 * Backs a dialog that edits one UITextConfig in place: its font family, size and style, colours,
 * alignment, size, margin and corner radius. Most edits write Override* properties while reading
 * the effective values, so a reset sets the override back to null. Colour, number, margin and font
 * pickers open as nested dialogs from the shared BlazorDialogService, and their callbacks change
 * TextConfig only when confirmed. The CanEdit properties read TextConfig.Capacity each time they
 * are accessed, so they follow changes to it. ApplyAIProposal fills in the English, Spanish and
 * German text.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Brimera.CarreWebComponents.KioskManager.Components.DialogConfig;
using Brimera.CarreWebComponents.Models;
using Brimera.CarreWebComponents.Services;
using Brimera.Objects;
using Brimera.Objects.Services.BusinessServices;
using Brimera.Objects.UIConfig;

namespace Brimera.CarreWebComponents.KioskManager.Models;

public class UITextDialogModel : BlazorDialogModelBase
{
	private readonly BlazorDialogService _DialogService;

	private readonly ColorPalette _ColorPalette;

	private readonly IReadOnlyList<string> _UsedColors;

	private readonly IReadOnlyDictionary<string, string> _UsedColorPaths;

	public const int MaxFontSize = 200;

	public const int MinFontSize = 8;

	public UITextConfig TextConfig { get; }

	public ColorPalette Palette => _ColorPalette;

	public bool CanEditText => (TextConfig.Capacity & UITextCapacity.CanEditText) != 0;

	public bool ShowCaisseTranslationHint => (TextConfig.Capacity & UITextCapacity.TextTranslatedOnCaisse) != 0;

	public bool CanEditFontFamily => (TextConfig.Capacity & UITextCapacity.CanEditFontFamily) != 0;

	/// <summary>
	/// True if any one of the five font flags is set, so the font section can show while some of
	/// its controls are disabled.
	/// </summary>
	public bool CanEditFont => (TextConfig.Capacity & (UITextCapacity.CanEditFontSize | UITextCapacity.CanEditBold | UITextCapacity.CanEditItalic | UITextCapacity.CanEditUnderline | UITextCapacity.CanEditStrikeThrough)) != 0;

	public bool CanEditColors => (TextConfig.Capacity & (UITextCapacity.CanEditForeColor | UITextCapacity.CanEditBackColor)) != 0;

	public bool CanEditAlignment => (TextConfig.Capacity & (UITextCapacity.CanEditVerticalTextAlignment | UITextCapacity.CanEditHorizontalTextAlignment)) != 0;

	public bool CanEditSize => (TextConfig.Capacity & (UITextCapacity.CanEditHeight | UITextCapacity.CanEditWidth | UITextCapacity.CanEditMargin | UITextCapacity.CanEditCornerRadius)) != 0;

	public bool CanEditHeight => (TextConfig.Capacity & UITextCapacity.CanEditHeight) != 0;

	public bool CanEditWidth => (TextConfig.Capacity & UITextCapacity.CanEditWidth) != 0;

	public bool CanEditMargin => (TextConfig.Capacity & UITextCapacity.CanEditMargin) != 0;

	public bool CanEditCornerRadius => (TextConfig.Capacity & UITextCapacity.CanEditCornerRadius) != 0;

	public bool IsAdvancedMode { get; set; }

	public Action<bool?> Callback { get; set; }

	/// <summary>
	/// The palette and used-colour data are stored only to pass them on to the two colour pickers.
	/// </summary>
	public UITextDialogModel(BlazorDialogService dialogService, string title, UITextConfig textConfig = null, ColorPalette colorPalette = null, IReadOnlyList<string> usedColors = null, IReadOnlyDictionary<string, string> usedColorPaths = null, bool isAdvanced = false)
	{
		_DialogService = dialogService;
		_ColorPalette = colorPalette;
		_UsedColors = usedColors;
		_UsedColorPaths = usedColorPaths;
		base.Title = title;
		TextConfig = textConfig ?? new UITextConfig();
		IsAdvancedMode = isAdvanced;
	}

	public void GoBackward()
	{
		Callback?.Invoke(false);
		RequestClose();
	}

	public void IncreaseFontSize()
	{
		// The size is read from FontSize, with 14 when it is null, and written to the override.
		// For example, null gives 15, and 200 stays 200.
		TextConfig.OverrideFontSize = Math.Min((TextConfig.FontSize ?? 14) + 1, 200);
	}

	public void DecreaseFontSize()
	{
		// With the same default, null gives 13 and 8 stays 8.
		TextConfig.OverrideFontSize = Math.Max((TextConfig.FontSize ?? 14) - 1, 8);
	}

	public void ResetFontSize()
	{
		TextConfig.OverrideFontSize = null;
	}

	public void ToggleBold()
	{
		// XOR toggles only the Bold bit, so Bold|Italic becomes Italic; a null value is treated as
		// None first.
		TextConfig.FontAttributes = (TextConfig.FontAttributes ?? EUIFontAttributes.None) ^ EUIFontAttributes.Bold;
	}

	public void ToggleItalic()
	{
		TextConfig.FontAttributes = (TextConfig.FontAttributes ?? EUIFontAttributes.None) ^ EUIFontAttributes.Italic;
	}

	public void ToggleUnderline()
	{
		// Decorations are toggled the same way, so underline and strikethrough can be set
		// together.
		TextConfig.TextDecorations = (TextConfig.TextDecorations ?? EUITextDecorations.None) ^ EUITextDecorations.Underline;
	}

	public void ToggleStrikethrough()
	{
		TextConfig.TextDecorations = (TextConfig.TextDecorations ?? EUITextDecorations.None) ^ EUITextDecorations.StrikeThrough;
	}

	public void SetHAlign(EHorizontalAlignment v)
	{
		TextConfig.HorizontalTextAlignment = v;
	}

	public void SetVAlign(EVerticalAlignment v)
	{
		TextConfig.VerticalTextAlignment = v;
	}

	public void SelectForeColor()
	{
		// The picker starts from the override if one is set, otherwise from the inherited
		// ForeColor.
		_DialogService.ShowColorSelectDialog("Couleur du texte", TextConfig.OverrideForeColor ?? TextConfig.ForeColor, delegate(bool ok, string color)
		{
			if (ok)
			{
				TextConfig.OverrideForeColor = color;
			}
		}, _ColorPalette, _UsedColors, _UsedColorPaths);
	}

	public void SelectBackColor()
	{
		_DialogService.ShowColorSelectDialog("Couleur de fond", TextConfig.OverrideBackColor ?? TextConfig.BackColor, delegate(bool ok, string color)
		{
			if (ok)
			{
				TextConfig.OverrideBackColor = color;
			}
		}, _ColorPalette, _UsedColors, _UsedColorPaths);
	}

	public void ResetForeColor()
	{
		TextConfig.OverrideForeColor = null;
	}

	public void ResetBackColor()
	{
		TextConfig.OverrideBackColor = null;
	}

	public void SelectHeight()
	{
		// The dialog starts from Height but writes OverrideHeight; the cast truncates and a null
		// value stays null.
		_DialogService.ShowNumberDialog("Hauteur", null, TextConfig.Height, 0.0, 2000.0, 1.0, 0, isRange: false, "px", delegate(bool? ok, double? val)
		{
			if (ok == true)
			{
				TextConfig.OverrideHeight = (int?)val;
			}
		});
	}

	public void SelectWidth()
	{
		_DialogService.ShowNumberDialog("Largeur", null, TextConfig.Width, 0.0, 2000.0, 1.0, 0, isRange: false, "px", delegate(bool? ok, double? val)
		{
			if (ok == true)
			{
				TextConfig.OverrideWidth = (int?)val;
			}
		});
	}

	public void SelectMargin()
	{
		// The margin string is passed on and stored as it is, without parsing.
		_DialogService.ShowMarginDialog("Marges (Gauche,Haut,Droite,Bas)", TextConfig.Margin, delegate(bool? ok, string val)
		{
			if (ok == true)
			{
				TextConfig.OverrideMargin = val;
			}
		});
	}

	public void SelectCornerRadius()
	{
		// The stored radius is a string, so only its first number is shown in the number dialog
		// (range 0 to 100). The result is written back as a whole number, for example 12.0 becomes
		// "12".
		_DialogService.ShowNumberDialog("Arrondi", null, ParseFirst(TextConfig.CornerRadius), 0.0, 100.0, 1.0, 0, isRange: false, "px", delegate(bool? ok, double? val)
		{
			if (ok == true)
			{
				TextConfig.OverrideCornerRadius = val?.ToString("0");
			}
		});
	}

	public void ResetHeight()
	{
		TextConfig.OverrideHeight = null;
	}

	public void ResetWidth()
	{
		TextConfig.OverrideWidth = null;
	}

	public void ResetMargin()
	{
		TextConfig.OverrideMargin = null;
	}

	public void ResetCornerRadius()
	{
		TextConfig.OverrideCornerRadius = null;
	}

	/// <summary>
	/// Splits on commas and spaces, drops empty pieces and parses the first piece with the
	/// invariant culture. For example, "8, 4" gives 8; null, blank or unparsable input gives 0.
	/// </summary>
	private static double ParseFirst(string value)
	{
		if (string.IsNullOrWhiteSpace(value))
		{
			return 0.0;
		}
		NumberStyles style = NumberStyles.Any;
		return double.TryParse(value.Split(new char[2] { ',', ' ' }, StringSplitOptions.RemoveEmptyEntries).FirstOrDefault(), style, CultureInfo.InvariantCulture, out var result) ? result : 0.0;
	}

	public bool HasFontOverride => !string.IsNullOrEmpty(TextConfig.OverrideFontFamily);

	public void OpenFontFamilyPicker()
	{
		// The picker starts on the current FontFamily. Only confirming writes the override, so
		// cancelling leaves the text's font unchanged.
		FontFamilyPickerDialogModel dialog = new FontFamilyPickerDialogModel("Police d'écriture")
		{
			SelectedAlias = TextConfig.FontFamily,
			Callback = delegate(bool ok, string alias)
			{
				if (ok)
				{
					TextConfig.OverrideFontFamily = alias;
				}
			}
		};
		_DialogService.ShowDialog(dialog);
	}

	public void ResetFontFamily()
	{
		TextConfig.OverrideFontFamily = null;
	}

	public string FontFamilyLabel
	{
		get
		{
			string alias = TextConfig.FontFamily;
			// The effective alias is looked up in the shared font list; a null alias or one that
			// is not in the list shows "Défaut".
			UIFontEntry entry = UIFontFamilyList.All.FirstOrDefault((UIFontEntry f) => f.Alias == alias);
			return entry?.Label ?? "Défaut";
		}
	}

	public string FontFamilyHint
	{
		get
		{
			// The order matters: a local override is reported first, then a font inherited from
			// the global setting, and only when neither is set is the tap prompt shown.
			if (HasFontOverride)
			{
				return "Surcharge locale";
			}
			if (!string.IsNullOrEmpty(TextConfig.FontFamily))
			{
				return "Hérité · police globale";
			}
			return "Appuyer pour changer";
		}
	}

	/// <summary>
	/// A proposal can only be requested once there is French text that is not just whitespace.
	/// </summary>
	public bool CanGenerateAIPrompt => !string.IsNullOrWhiteSpace(TextConfig.TextFR);

	public void ApplyAIProposal(AITranslationResult proposal)
	{
		// The three values are copied as they are, so a null in the proposal clears that
		// language's text.
		TextConfig.TextEN = proposal.EN;
		TextConfig.TextES = proposal.ES;
		TextConfig.TextDE = proposal.DE;
	}
}
