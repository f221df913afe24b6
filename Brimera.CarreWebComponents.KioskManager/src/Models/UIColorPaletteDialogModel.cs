/*
 * Edits the result of Clone on the given palette, or on the default palette. It lets the user
 * preview and apply a predefined template and set single colors through a color dialog. GoBackward
 * sends false with null and Valid sends true with the edited palette, each through the callback
 * before the close request.
 */
using Brimera.CarreWebComponents.Models;
using Brimera.CarreWebComponents.Services;
using Brimera.Objects.Kiosk;
using Brimera.Objects.UIConfig;
using System.Linq;

namespace Brimera.CarreWebComponents.KioskManager.Models
{
	public class UIColorPaletteDialogModel : BlazorDialogModelBase
	{
		private readonly BlazorDialogService _DialogService;

		private string _SelectedTemplateName;
		private ColorPalette _ColorPalette;

		public ColorPalette ColorPalette
		{
			get => _ColorPalette;
			private set => SetProperty(ref _ColorPalette, value);
		}

		public ColorPalette TemplatePreviewPalette { get; private set; }

		public string SelectedTemplateName
		{
			get => _SelectedTemplateName;
			set
			{
				SetProperty(ref _SelectedTemplateName, value);
				// An empty name clears the preview. The preview has no backing field, so its
				// change is announced by hand.
				TemplatePreviewPalette = !string.IsNullOrEmpty(value) ? ColorPalette.GetPredefined(value) : null;
				NotifyPropertyChanged(nameof(TemplatePreviewPalette));
			}
		}

		public Action<bool, ColorPalette> Callback { get; set; }
		public IReadOnlyList<string> AvailableTemplates { get; } = ColorPalette.LightPaletteNames.ToList();

		public UIColorPaletteDialogModel(BlazorDialogService dialogService, string title, ColorPalette initialPalette = null)
		{
			_DialogService = dialogService;
			Title = title;
			_ColorPalette = initialPalette?.Clone() ?? KioskAppearanceConfig.DefaultPalette.Clone();
		}

		public void ApplyTemplate()
		{
			if (string.IsNullOrEmpty(SelectedTemplateName))
				return;
			var palette = ColorPalette.GetPredefined(SelectedTemplateName);
			if (palette != null)
			{
				// CopyFrom fills the current instance, so the reference stays the same and the
				// change must be announced explicitly. An unknown name gives null and changes
				// nothing.
				ColorPalette.CopyFrom(palette);
				NotifyPropertyChanged(nameof(ColorPalette));
			}
		}

		public void SelectColor(string propertyName)
		{
			var type = typeof(ColorPalette);
			// Reads and writes the color by reflection. A name with no matching public property
			// yields null, and the write is skipped.
			var currentValue = type.GetProperty(propertyName)?.GetValue(ColorPalette) as string;
			_DialogService.ShowColorSelectDialog(
				"Sélectionner une couleur",
				currentValue,
				(ok, color) =>
				{
					if (ok && color != null)
						type.GetProperty(propertyName)?.SetValue(ColorPalette, color);
				},
				ColorPalette);
		}

		public void GoBackward()
		{
			Callback?.Invoke(false, null);
			RequestClose();
		}

		public void Valid()
		{
			Callback?.Invoke(true, ColorPalette);
			RequestClose();
		}
	}
}
