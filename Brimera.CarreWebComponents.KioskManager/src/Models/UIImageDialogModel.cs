/*
 * Backs a dialog that edits one UIImageConfig in place: its source, stretch mode, background
 * colour, height and width. The constructor reads the config's Capacity flags once into the
 * CanEdit switches. Colour and size changes open nested dialogs from the shared
 * BlazorDialogService, and their callbacks write into ImageConfig only when confirmed. GoBackward
 * and Valid report false or true through Callback before closing, but neither undoes edits already
 * made to ImageConfig.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Brimera.CarreWebComponents.KioskManager.Services;
using Brimera.CarreWebComponents.Models;
using Brimera.CarreWebComponents.Services;
using Brimera.Objects.UIConfig;

namespace Brimera.CarreWebComponents.KioskManager.Models;

public class UIImageDialogModel : BlazorDialogModelBase
{
	private readonly BlazorDialogService _DialogService;

	private readonly KioskConfigStateService _ConfigService;

	public UIImageConfig ImageConfig { get; }

	public bool CanEditImage { get; set; } = true;

	public bool CanEditVideo { get; set; } = false;

	public bool CanEditStretchMode { get; set; } = true;

	public bool CanEditBackColor { get; set; } = true;

	public bool CanEditHeight { get; set; } = true;

	public bool CanEditWidth { get; set; } = true;

	public bool IsAdvancedMode { get; set; }

	public Action<bool?> Callback { get; set; }

	public UIImageDialogModel(BlazorDialogService dialogService, string title, UIImageConfig imageConfig = null, KioskConfigStateService configService = null, bool isAdvanced = false)
	{
		_DialogService = dialogService;
		_ConfigService = configService;
		base.Title = title;
		// A null config is replaced by a new one, so ImageConfig is never null for the methods
		// below.
		ImageConfig = imageConfig ?? new UIImageConfig();
		IsAdvancedMode = isAdvanced;
		// The flags are read only here, so the true/false initializers above are always
		// overwritten and later changes to Capacity are not reflected.
		UIImageCapacity capacity = ImageConfig.Capacity;
		CanEditImage = (capacity & UIImageCapacity.CanEditImage) != 0;
		CanEditVideo = (capacity & UIImageCapacity.CanEditVideo) != 0;
		CanEditStretchMode = (capacity & UIImageCapacity.CanEditStretchMode) != 0;
		CanEditBackColor = (capacity & UIImageCapacity.CanEditBackColor) != 0;
		CanEditHeight = (capacity & UIImageCapacity.CanEditHeight) != 0;
		CanEditWidth = (capacity & UIImageCapacity.CanEditWidth) != 0;
	}

	public void GoBackward()
	{
		Callback?.Invoke(false);
		RequestClose();
	}

	public void Valid()
	{
		Callback?.Invoke(true);
		RequestClose();
	}

	public async Task ClearImage()
	{
		string oldSource = ImageConfig.Source;
		// The source is cleared even when nothing is deleted, for example when there is no config
		// service.
		ImageConfig.Source = null;
		// Deletion runs only when there was a non-empty source and the service has a
		// DeleteImageAsync delegate set.
		if (!string.IsNullOrEmpty(oldSource) && _ConfigService?.DeleteImageAsync != null)
		{
			// The delete is awaited before the cache entry is removed, so a throwing delete leaves
			// the cache entry in place.
			await _ConfigService.DeleteImageAsync(oldSource);
			_ConfigService.RemoveImageFromCache(oldSource);
		}
	}

	public void SetStretchMode(EStretchMode mode)
	{
		ImageConfig.StretchMode = mode;
	}

	public void SelectBackColor()
	{
		// The colours already used in the appearance config are passed twice: their keys as the
		// list of used colours and the whole map as the paths; no palette is given.
		IReadOnlyDictionary<string, string> usedPaths = KioskAppearanceConfigColorScanner.CollectUsedColorPaths(_ConfigService?.AppearanceConfig);
		_DialogService.ShowColorSelectDialog("Couleur de fond", ImageConfig.BackColor, delegate(bool ok, string color)
		{
			if (ok)
			{
				ImageConfig.BackColor = color;
			}
		}, null, usedPaths.Keys.ToList(), usedPaths);
	}

	public void SelectHeight()
	{
		// Allowed values run from 0 to 2000 px in steps of 1 with no decimals; only ok == true
		// applies, so both cancel (false) and null are ignored.
		_DialogService.ShowNumberDialog("Hauteur", null, ImageConfig.Height, 0.0, 2000.0, 1.0, 0, isRange: false, "px", delegate(bool? ok, double? val)
		{
			if (ok == true)
			{
				// The explicit cast truncates toward zero, and a null value stays null.
				ImageConfig.Height = (int?)val;
			}
		});
	}

	public void SelectWidth()
	{
		_DialogService.ShowNumberDialog("Largeur", null, ImageConfig.Width, 0.0, 2000.0, 1.0, 0, isRange: false, "px", delegate(bool? ok, double? val)
		{
			if (ok == true)
			{
				ImageConfig.Width = (int?)val;
			}
		});
	}

	public void ResetBackColor()
	{
		ImageConfig.BackColor = null;
	}

	public void ResetHeight()
	{
		// Height and width are reset through the config's own methods, whereas the background
		// colour is reset here by setting it to null.
		ImageConfig.ResetHeight();
	}

	public void ResetWidth()
	{
		ImageConfig.ResetWidth();
	}
}
