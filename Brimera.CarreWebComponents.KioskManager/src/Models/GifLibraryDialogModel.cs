/*
 * Select writes the picked file name into the Source of the given UIImageConfig and then closes.
 * Close leaves Source untouched, so the caller reads the choice from that config.
 */
using Brimera.CarreWebComponents.Models;
using Brimera.Objects.UIConfig;

namespace Brimera.CarreWebComponents.KioskManager.Models
{
	public class GifLibraryDialogModel : BlazorDialogModelBase
	{
		public UIImageConfig ImageConfig { get; }
		public IReadOnlyList<string> Library { get; }

		public GifLibraryDialogModel(string title, UIImageConfig imageConfig, IReadOnlyList<string> library)
		{
			Title = title;
			ImageConfig = imageConfig;
			Library = library;
		}

		public void Select(string fileName)
		{
			ImageConfig.Source = fileName;
			RequestClose();
		}

		public void Close()
		{
			RequestClose();
		}
	}
}
