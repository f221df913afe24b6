/*
 * Builds a numeric keypad overlay and plays a locker video behind it for one overlay kind. The
 * constructor wraps the keypad and the XAML content in a single grid, then hooks binding-context,
 * property and unload events. When the bound view model is a NumericOverlayViewModel of kind
 * VentingPin and the view is visible, PrepareFlightLockerVideoAsync polls for a video, downloads
 * and writes it only when its cache key changes, and plays it. Any other state goes through
 * ResetFlightLockerVideoAsync, which releases the player and clears the cache key. Unloading or
 * disposing unhooks the view model and resets.
 */
using Brimera.ZalneRex.Client;
using Brimera.CarreWebComponents;
using Brimera.CarreWebComponents.Pos;
using SelvoLio.ViewModels;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;
using SkiaSharp;
using System;
using System.ComponentModel;
using System.Globalization;
using System.Threading.Tasks;

namespace SelvoLio.Views;

public partial class NumericOverlayView : IAsyncDisposable
{
	/// <summary>
	/// The view model whose PropertyChanged is hooked, kept so the handler can be removed from that
	/// same instance later.
	/// </summary>
	private NumericOverlayViewModel? _subscribedViewModel;

	public NumericOverlayView()
	{
		InitializeComponent();

		var xamlContent = Content;
		// Detaches the XAML content from this view before the grid takes it as a child.
		Content = null;
		var root = new Grid();
		// The keypad goes in first, so the XAML content added after it draws above it in the same
		// grid cell.
		root.Children.Add(CreateKeypadPanel());
		if (xamlContent is not null)
		{
			root.Children.Add(xamlContent);
		}
		Content = root;

		BindingContextChanged += OnBindingContextChanged;
		PropertyChanged += OnContentViewPropertyChanged;
		Unloaded += OnUnloaded;
	}

	/// <summary>
	/// All bindings here are relative to BindingContext, so they resolve against whichever view
	/// model is set later.
	/// </summary>
	private View CreateKeypadPanel()
	{
		var brushConverter = new PaletteBrushConverter();

		var frame = new Border { Padding = 4, StrokeThickness = 0 };
		frame.SetBinding(Border.BackgroundProperty, new Binding("ColorPalette.Primary", converter: brushConverter));

		var body = new VerticalStackLayout { Spacing = 16, Padding = 24 };
		body.SetBinding(BackgroundColorProperty, "ColorPalette.Background");

		var header = new Border { Padding = 16, StrokeThickness = 0 };
		header.SetBinding(BackgroundColorProperty, "ColorPalette.Primary");
		var titleLabel = new Label { FontSize = 24, HorizontalTextAlignment = TextAlignment.Center };
		titleLabel.SetBinding(Label.TextProperty, "Title");
		titleLabel.SetBinding(Label.TextColorProperty, "ColorPalette.OnPrimary");
		header.Content = titleLabel;
		body.Children.Add(header);

		var messageLabel = new Label { FontSize = 18, HorizontalTextAlignment = TextAlignment.Center };
		messageLabel.SetBinding(Label.TextProperty, "Message");
		messageLabel.SetBinding(Label.TextColorProperty, "ColorPalette.OnSurface");
		messageLabel.SetBinding(IsVisibleProperty, "HasMessage");
		body.Children.Add(messageLabel);

		var valueRow = new Grid
		{
			ColumnDefinitions = { new ColumnDefinition(GridLength.Star), new ColumnDefinition(GridLength.Auto) },
			ColumnSpacing = 12
		};

		var valueBox = new Border { Padding = 2, StrokeThickness = 0 };
		valueBox.SetBinding(Border.BackgroundProperty, new Binding("ColorPalette.Secondary", converter: brushConverter));
		var valueEntry = new Entry { FontSize = 28, HorizontalTextAlignment = TextAlignment.Center };
		valueEntry.SetBinding(BackgroundColorProperty, "ColorPalette.Background");
		valueEntry.SetBinding(Entry.TextColorProperty, "ColorPalette.OnSurface");
		// Two-way, so typing in the entry writes back to DisplayValue, as well as showing it.
		valueEntry.SetBinding(Entry.TextProperty, new Binding("DisplayValue", BindingMode.TwoWay));
		valueBox.Content = valueEntry;
		valueRow.Add(valueBox, 0, 0);

		var backSpaceButton = new Button { Text = "⌫", FontSize = 24 };
		backSpaceButton.SetBinding(Button.CommandProperty, "BackSpaceCharCommand");
		valueRow.Add(backSpaceButton, 1, 0);
		body.Children.Add(valueRow);

		var keys = new HorizontalStackLayout { Spacing = 12, HorizontalOptions = LayoutOptions.Center };
		// Every digit button shares CharCommand and passes its own digit; tapping "7" runs
		// CharCommand with "7".
		foreach (var digit in new[] { "1", "2", "3", "4", "5", "6", "7", "8", "9", "0" })
		{
			var digitButton = new Button { Text = digit, FontSize = 24, CommandParameter = digit };
			digitButton.SetBinding(Button.CommandProperty, "CharCommand");
			keys.Children.Add(digitButton);
		}
		body.Children.Add(keys);

		frame.Content = body;
		return frame;
	}

	/// <summary>
	/// Must be async void to match the event signature; it unhooks first so no Type change can
	/// start a new load during the reset.
	/// </summary>
	private async void OnUnloaded(object? sender, EventArgs e)
	{
		if (_subscribedViewModel is not null)
		{
			_subscribedViewModel.PropertyChanged -= OnViewModelPropertyChanged;
			_subscribedViewModel = null;
		}

		await ResetFlightLockerVideoAsync();
	}

	/// <summary>
	/// Same teardown as OnUnloaded; nulling the field makes a second unsubscribe a no-op.
	/// </summary>
	public async ValueTask DisposeAsync()
	{
		if (_subscribedViewModel is not null)
		{
			_subscribedViewModel.PropertyChanged -= OnViewModelPropertyChanged;
			_subscribedViewModel = null;
		}

		await ResetFlightLockerVideoAsync();
		GC.SuppressFinalize(this);
	}

	private void OnBindingContextChanged(object? sender, EventArgs e)
	{
		if (_subscribedViewModel is not null)
		{
			_subscribedViewModel.PropertyChanged -= OnViewModelPropertyChanged;
		}

		// A binding context of any other type yields null, leaving no subscription.
		_subscribedViewModel = BindingContext as NumericOverlayViewModel;

		if (_subscribedViewModel is not null)
		{
			_subscribedViewModel.PropertyChanged += OnViewModelPropertyChanged;
			// Not awaited, so the handler returns at once while loading continues.
			_ = PrepareFlightLockerVideoAsync();
		}
	}

	private void OnContentViewPropertyChanged(object? sender, PropertyChangedEventArgs e)
	{
		// Re-evaluates on every visibility change, because a hidden view resets the player.
		if (e.PropertyName == nameof(IsVisible))
		{
			_ = PrepareFlightLockerVideoAsync();
		}
	}

	private void OnViewModelPropertyChanged(object? sender, PropertyChangedEventArgs e)
	{
		if (e.PropertyName == nameof(NumericOverlayViewModel.Type))
		{
			_ = PrepareFlightLockerVideoAsync();
		}
	}

	private async Task PrepareFlightLockerVideoAsync()
	{
		// No view model, or any kind other than VentingPin, tears the video down.
		if (BindingContext is not NumericOverlayViewModel viewModel ||
			viewModel.Type != NumericOverlayViewKind.VentingPin)
		{
			await ResetFlightLockerVideoAsync();
			return;
		}

		var videoEvent = await KioskAssetClient.PollVentingPinVideoAsync();
		var video = videoEvent?.Video;
		// Visibility is checked after the poll, so a view hidden while polling does not start
		// playback.
		if (!IsVisible || video is null || string.IsNullOrWhiteSpace(video.Details))
		{
			await ResetFlightLockerVideoAsync();
			return;
		}

		// The key joins event version, status, product id, detail length and a preview capped at
		// 512, separated by colons; a new event version alone changes the key and forces a reload.
		var cacheKey = $"{videoEvent?.EventVersion}:{videoEvent?.Status}:{video.ProductID}:{video.Details.Length}:{SafePreview(video.Details, 512)}";
		// An empty product id hides the player and clears the cache key but keeps the file name,
		// unlike a full reset.
		if (video.ProductID == Guid.Empty)
		{
			if (FlightLockerVideoView.IsVisible)
			{
				await FlightLockerVideoView.ReleaseAsync();
				FlightLockerVideoView.IsVisible = false;
			}
			_flightLockerVideoCacheKey = null;
			return;
		}

		// An unchanged key leaves the current playback running without fetching again.
		if (!string.Equals(_flightLockerVideoCacheKey, cacheKey, StringComparison.Ordinal))
		{
			try
			{
				if (FlightLockerVideoView.IsVisible)
				{
					await FlightLockerVideoView.ReleaseAsync();
					FlightLockerVideoView.IsVisible = false;
					await Task.Delay(150);
				}

				var content = await KioskAssetClient.GetProductContentAsync(video.ProductID);

				// Null or empty content is handled like a failure: full reset.
				if (content is null || content.Length == 0)
				{
					await ResetFlightLockerVideoAsync();
					return;
				}

				// Event version falls back to 0 when missing; the previous file name is passed in.
				_flightLockerVideoFileName = BuildVideoFileName(video, videoEvent?.EventVersion ?? 0, _flightLockerVideoFileName);
				var path = await WriteFlightLockerVideoAsync(content, _flightLockerVideoFileName);

				FlightLockerVideoView.Source = path;
				FlightLockerVideoView.IsVisible = true;
				FlightLockerVideoView.Play();

				// Stored only after playback starts, so a failure above leaves no key and the next
				// trigger retries.
				_flightLockerVideoCacheKey = cacheKey;
			}
			catch
			{
				// Any exception while loading ends in a full reset.
				await ResetFlightLockerVideoAsync();
			}
		}
	}

	private async Task ResetFlightLockerVideoAsync()
	{
		try
		{
			// Releases only when something was shown or loaded.
			if (FlightLockerVideoView.IsVisible || FlightLockerVideoView.Source is not null)
			{
				await FlightLockerVideoView.ReleaseAsync();
			}
		}
		finally
		{
			// In finally, so this state is cleared even when ReleaseAsync throws.
			FlightLockerVideoView.IsVisible = false;
			_flightLockerVideoCacheKey = null;
			// Each reset picks a fresh file name from a new GUID.
			_flightLockerVideoFileName = $"locker-opening-{Guid.NewGuid()}.mp4";
		}
	}

	/// <summary>
	/// Turns palette hex strings into brushes for Border.Background; a non-string or unparsable
	/// value gives null. One-way only.
	/// </summary>
	private sealed class PaletteBrushConverter : IValueConverter
	{
		public object? Convert(object? value, Type targetType, object? parameter, CultureInfo culture)
		{
			return value is string hex && Color.TryParse(hex, out var color)
				? new SolidColorBrush(color)
				: null;
		}

		public object? ConvertBack(object? value, Type targetType, object? parameter, CultureInfo culture)
		{
			throw new NotSupportedException();
		}
	}
}
