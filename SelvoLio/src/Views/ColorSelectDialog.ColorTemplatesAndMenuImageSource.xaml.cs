/*
 * Builds, in code, the swatch border style and two item templates for the color selection dialog,
 * and adapts a scan dialog and an image picker into a menu image source. Both templates wrap a
 * bound BoxView in a rounded Border that uses the "SwatchBorderStyle" resource and runs the dialog
 * model's ValidCommand when tapped, so that style must be in Resources before a template is
 * instantiated. MauiMenuImageSource turns the scan dialog's callback into a task and pairs the
 * picker's result with any reported error.
 */
using Brimera.CarreWebComponents.BackOffice.Shell;
using SelvoLio.ViewModels;
using Microsoft.Maui.Controls.Shapes;

namespace SelvoLio.Views;

[XamlCompilation(XamlCompilationOptions.Skip)]
public partial class ColorSelectDialog : ContentPage
{
	private Style CreateSwatchBorderStyle()
	{
		var style = new Style(typeof(Border));
		style.Setters.Add(new Setter { Property = Border.PaddingProperty, Value = new Thickness(0) });
		style.Setters.Add(new Setter { Property = Border.StrokeThicknessProperty, Value = 1d });
		// The stroke follows the app theme, Gray300 in light mode and Gray600 in dark; both keys
		// must exist in Resources or the indexer lookup throws.
		var stroke = new AppThemeBindingExtension
		{
			Light = (Color)Resources["Gray300"],
			Dark = (Color)Resources["Gray600"]
		};
		style.Setters.Add(new Setter
		{
			Property = Border.StrokeProperty,
			Value = AppThemeBindings.Create(stroke)
		});
		return style;
	}

	private DataTemplate CreateNamedColorTemplate()
	{
		return new DataTemplate(() =>
		{
			var layout = new VerticalStackLayout
			{
				Margin = new Thickness(0, 0, 10, 10),
				Spacing = 4,
				WidthRequest = 72
			};

			var swatch = new Border
			{
				HeightRequest = 52,
				HorizontalOptions = LayoutOptions.Center,
				Style = (Style)Resources["SwatchBorderStyle"],
				WidthRequest = 52,
				StrokeShape = new RoundRectangle { CornerRadius = new CornerRadius(10) }
			};

			var tap = new TapGestureRecognizer();
			// The item's own binding context is the color entry, so the command is found by
			// climbing to the nearest ancestor whose binding context is a ColorSelectDialogModel.
			tap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("ValidCommand",
				source: new RelativeBindingSource(RelativeBindingSourceMode.FindAncestorBindingContext, typeof(ColorSelectDialogModel), 1)));
			// The command receives the item's Hex, the same value the BoxView below takes its
			// color from.
			tap.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("Hex"));
			swatch.GestureRecognizers.Add(tap);

			var box = new BoxView();
			box.SetBinding(BoxView.ColorProperty, new Binding("Hex"));
			swatch.Content = box;
			layout.Children.Add(swatch);

			var label = new Label
			{
				FontSize = (double)Resources["FontSizeSmall"],
				HorizontalTextAlignment = TextAlignment.Center,
				LineBreakMode = LineBreakMode.WordWrap,
				MaxLines = 2
			};
			label.SetBinding(Label.TextProperty, new Binding("Name"));
			layout.Children.Add(label);

			return layout;
		});
	}

	private DataTemplate CreatePlainColorTemplate()
	{
		return new DataTemplate(() =>
		{
			var swatch = new Border
			{
				Margin = new Thickness(0, 0, 6, 6),
				HeightRequest = 34,
				Style = (Style)Resources["SwatchBorderStyle"],
				WidthRequest = 34,
				StrokeShape = new RoundRectangle { CornerRadius = new CornerRadius(10) }
			};

			var tap = new TapGestureRecognizer();
			tap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("ValidCommand",
				source: new RelativeBindingSource(RelativeBindingSourceMode.FindAncestorBindingContext, typeof(ColorSelectDialogModel), 1)));
			// Here the item itself is the color value, so the "." path passes the whole item as
			// both the command parameter and the box color.
			tap.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));
			swatch.GestureRecognizers.Add(tap);

			var box = new BoxView();
			box.SetBinding(BoxView.ColorProperty, new Binding("."));
			swatch.Content = box;

			return swatch;
		});
	}
}

public sealed class MauiMenuImageSource(ViewModelService viewModelService) : IBackOfficeMenuImageSource
{
	public Task<MenuImageResult> CaptureAsync()
	{
		// RunContinuationsAsynchronously keeps code awaiting this task from running inline inside
		// the dialog's callback.
		TaskCompletionSource<MenuImageResult> scanned = new TaskCompletionSource<MenuImageResult>(TaskCreationOptions.RunContinuationsAsynchronously);
		viewModelService.ShowMenuScanDialog("Scanner une carte", delegate(bool ok, byte[] bytes)
		{
			// A cancelled or failed scan yields null bytes and no error message; TrySetResult
			// ignores any callback after the first.
			scanned.TrySetResult(new MenuImageResult(ok ? bytes : null, null));
		});
		return scanned.Task;
	}

	public async Task<MenuImageResult> PickAsync()
	{
		// The callback captures this variable, so a message reported while picking is returned
		// beside the picked result, which may be null.
		var error = default(string);
		var result = await MenuScanDialog.PickMenuImageAsync(delegate(string message)
		{
			error = message;
		});
		return new MenuImageResult(result, error);
	}
}
