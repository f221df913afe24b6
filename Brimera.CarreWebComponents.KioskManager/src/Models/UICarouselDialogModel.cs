/*
 * Edits a carousel config. Each slot opens a nested image dialog, the timer is set through a
 * number dialog, and a slot can be reset. Opening or resetting a slot ends with a change notice on
 * CarouselConfig, so the view redraws.
 */
using Brimera.CarreWebComponents.Models;
using Brimera.CarreWebComponents.Services;
using Brimera.CarreWebComponents.KioskManager.Services;
using Brimera.Objects.UIConfig;

namespace Brimera.CarreWebComponents.KioskManager.Models
{
	public class UICarouselDialogModel : BlazorDialogModelBase
	{
		private readonly BlazorDialogService _DialogService;
		private readonly KioskConfigStateService _ConfigService;

		public UICarouselConfig CarouselConfig { get; }

		public UICarouselDialogModel(BlazorDialogService dialogService, KioskConfigStateService configService, UICarouselConfig config)
		{
			_DialogService = dialogService;
			_ConfigService = configService;
			Title = "Carrousel";
			CarouselConfig = config;
		}

		public void GoBackward() { RequestClose(); }

		public void OpenImageSlot(UIImageConfig imageConfig)
		{
			var model = new UIImageDialogModel(_DialogService, imageConfig.ConfigName, imageConfig, _ConfigService);
			// The nested dialog's close request is what triggers the carousel redraw.
			model.CloseRequested += () => NotifyPropertyChanged(nameof(CarouselConfig));
			_DialogService.ShowDialog(model);
		}

		public void SelectTimer()
		{
			// Accepts 1 to 30 seconds in steps of 1. The value is truncated to int and stored only
			// when the dialog returns true with a value.
			_DialogService.ShowNumberDialog(
				"Durée par image",
				"Secondes avant passage à l'image suivante",
				CarouselConfig.TimerSeconds,
				1, 30, 1, 0, false,
				"s",
				(ok, val) => { if (ok == true && val.HasValue) CarouselConfig.TimerSeconds = (int)val.Value; }
			);
		}

		public async Task ResetSlot(UIImageConfig imageConfig)
		{
			var oldSource = imageConfig.Source;
			// Source is cleared before any await. The stored image is deleted only when a delete
			// delegate is configured, but the cache entry is dropped either way.
			imageConfig.Source = null;
			if (!string.IsNullOrEmpty(oldSource) && _ConfigService.DeleteImageAsync != null)
				await _ConfigService.DeleteImageAsync(oldSource);
			if (!string.IsNullOrEmpty(oldSource))
				_ConfigService.RemoveImageFromCache(oldSource);
			NotifyPropertyChanged(nameof(CarouselConfig));
		}
	}
}
