/*
 * Builds the overlay in code as a centered card whose colors and cancel command bind to the
 * binding context's ColorPalette and CancelCommand.
 */
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Xaml;
using Microsoft.Maui.Graphics;
using SelvoLio.Converters;

namespace SelvoLio.Views
{
	[XamlFilePath("Views\\Common\\Overlays\\IdentificationWindowOverlayView.xaml")]
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class IdentificationWindowOverlayView : ContentView
	{
		private Border BorderCounter;
		/// <summary>
		/// Kept at zero opacity yet still laid out; its Completed event reaches
		/// OnHiddenEntryCompleted.
		/// </summary>
		private Entry HiddenEntry;

		private void InitializeComponent()
		{
			var stringToBrushConverter = new StringToBrushConverter();

			Resources = new ResourceDictionary
			{
				{ "StringToBrushConverter", stringToBrushConverter },
				{ "Gray300", Color.FromArgb("#ACACAC") },
				{ "Gray600", Color.FromArgb("#404040") },
				{ "Gray900", Color.FromArgb("#212121") },
				{ "White", Colors.White },
				{ "Gray200", Color.FromArgb("#C8C8C8") },
				{ "Gray500", Color.FromArgb("#6E6E6E") },
				{ "Black", Colors.Black },
				{ "Gray100", Color.FromArgb("#E1E1E1") },
				{ "Gray400", Color.FromArgb("#919191") },
				{ "Gray950", Color.FromArgb("#141414") }
			};

			var card = new Border();
			card.SetBinding(Border.StrokeProperty, new Binding("ColorPalette.Primary", converter: stringToBrushConverter));
			card.SetBinding(VisualElement.BackgroundColorProperty, new Binding("ColorPalette.Background"));

			var titleLabel = new Label();
			titleLabel.SetBinding(Label.TextColorProperty, new Binding("ColorPalette.OnSurface"));

			var messageLabel = new Label();
			messageLabel.SetBinding(Label.TextColorProperty, new Binding("ColorPalette.OnSurface"));

			var counterLabel = new Label();
			counterLabel.SetBinding(Label.TextColorProperty, new Binding("ColorPalette.Primary"));

			BorderCounter = new Border { Content = counterLabel };
			BorderCounter.SetBinding(VisualElement.BackgroundColorProperty, new Binding("ColorPalette.Surface"));

			var cancelButton = new Button();
			cancelButton.SetBinding(Button.TextColorProperty, new Binding("ColorPalette.OnSurface"));
			cancelButton.SetBinding(Button.CommandProperty, new Binding("CancelCommand"));
			cancelButton.SetBinding(Button.BorderColorProperty, new Binding("ColorPalette.Outline"));

			HiddenEntry = new Entry { Opacity = 0 };
			HiddenEntry.Completed += OnHiddenEntryCompleted;
			HiddenEntry.SetBinding(Entry.TextColorProperty, new Binding("ColorPalette.OnSurface"));

			card.Content = new VerticalStackLayout
			{
				Children = { titleLabel, messageLabel, BorderCounter, HiddenEntry, cancelButton }
			};

			Content = new Grid
			{
				Children = { card }
			};
		}
	}
}
