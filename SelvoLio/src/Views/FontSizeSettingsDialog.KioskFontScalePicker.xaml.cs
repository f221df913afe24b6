/*
 * A modal page lets the user pick one of three font scales and saves the choice. The constructor
 * builds the page's colours and styles in code, then reads the stored scale to choose the starting
 * item. Each selection change maps the index back to a scale and writes it through the settings
 * service. That service comes from the app's services, or is created directly when none is
 * registered. Closing the page pops the modal from the shell's navigation stack.
 */
using System;
using System.Threading.Tasks;
using RenriLia.Kiosk.Services;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Shapes;
using Microsoft.Maui.Graphics;

namespace SelvoLio.Views;

public partial class FontSizeSettingsDialog : ContentPage
{
	public FontSizeSettingsDialog()
	{
		InitializeComponent();
		AddDialogResources();
		
		var settingsService = App.Services?.GetService(typeof(IKioskSettingsService)) as IKioskSettingsService
		                      ?? new KioskSettingsService();
		if (settingsService != null)
		{
			double scale = settingsService.GetFontSizeScale();
			// Any stored value that is not one of the three constants selects index 1, the medium
			// scale.
			FontSizeSelector.SelectedIndex = scale switch
			{
				StorageKeys.FontSizeScaleStandard => 0,
				StorageKeys.FontSizeScaleMedium => 1,
				StorageKeys.FontSizeScaleLarge => 2,
				_ => 1
			};
		}
	}

	private void AddDialogResources()
	{
		Resources["DialogBackgroundColor"] = Color.FromRgba(20, 20, 20, 255);
		Resources["DialogOverlayColor"] = Color.FromRgba(0, 0, 0, 64);
		Resources["DialogBorderColor"] = Color.FromRgba(64, 64, 64, 255);

		var closeIcon = new FontImageSource
		{
			FontFamily = "MaterialIcons",
			Glyph = "\uE5CD",
			Size = 36
		};
		closeIcon.SetAppThemeColor(FontImageSource.ColorProperty, Colors.Black, Colors.White);

		// BaseResourceKey makes this style inherit from the resource named HeaderButtonStyle.
		var closeButtonStyle = new Style(typeof(Button))
		{
			BaseResourceKey = "HeaderButtonStyle"
		};
		closeButtonStyle.Setters.Add(new Setter { Property = Button.ImageSourceProperty, Value = closeIcon });
		Resources["CloseButtonStyle"] = closeButtonStyle;

		// This can be null if neither the page nor the application defines Gray200.
		var borderStroke = GetResourceValue("Gray200");
		var borderStyle = new Style(typeof(Border));
		// Light and Dark get the same value, so the stroke does not change with the theme.
		borderStyle.Setters.Add(new Setter
		{
			Property = Border.StrokeProperty,
			Value = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension { Light = borderStroke, Dark = borderStroke })
		});
		borderStyle.Setters.Add(new Setter
		{
			Property = Border.StrokeShapeProperty,
			Value = new RoundRectangle { CornerRadius = new CornerRadius(8) }
		});
		borderStyle.Setters.Add(new Setter { Property = View.MarginProperty, Value = new Thickness(0) });
		borderStyle.Setters.Add(new Setter { Property = Border.StrokeThicknessProperty, Value = 1d });
		borderStyle.Setters.Add(new Setter
		{
			Property = VisualElement.BackgroundColorProperty,
			Value = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension { Light = GetResourceValue("White"), Dark = GetResourceValue("Gray900") })
		});
		Resources["DialogBorderStyle"] = borderStyle;

		// Dialog grids get zero margin, padding and spacing, so the border alone sets the layout.
		var gridStyle = new Style(typeof(Grid));
		gridStyle.Setters.Add(new Setter { Property = View.MarginProperty, Value = new Thickness(0) });
		gridStyle.Setters.Add(new Setter { Property = Microsoft.Maui.Controls.Layout.PaddingProperty, Value = new Thickness(0) });
		gridStyle.Setters.Add(new Setter { Property = Grid.ColumnSpacingProperty, Value = 0d });
		gridStyle.Setters.Add(new Setter { Property = Grid.RowSpacingProperty, Value = 0d });
		Resources["DialogGridStyle"] = gridStyle;
	}

	/// <summary>
	/// Page resources are checked first, then application resources; the result is null if neither
	/// has the key or there is no current application.
	/// </summary>
	private object? GetResourceValue(string key)
	{
		if (Resources.TryGetValue(key, out var value))
		{
			return value;
		}

		return Application.Current?.Resources.TryGetValue(key, out value) == true ? value : null;
	}

	private void OnFontSizeChanged(object sender, SelectionChangedEventArgs e)
	{
		int index = FontSizeSelector.SelectedIndex;
		// This is the reverse of the constructor's mapping; any other index, such as -1, is saved
		// as medium.
		double scale = index switch
		{
			0 => StorageKeys.FontSizeScaleStandard,
			1 => StorageKeys.FontSizeScaleMedium,
			2 => StorageKeys.FontSizeScaleLarge,
			_ => StorageKeys.FontSizeScaleMedium
		};

		var settingsService = App.Services?.GetService(typeof(IKioskSettingsService)) as IKioskSettingsService
		                      ?? new KioskSettingsService();
		settingsService.SetFontSizeScale(scale);
	}

	private async void OnCloseClicked(object? sender, EventArgs e)
	{
		if (sender is Button button)
		{
			// The 100 ms pause before closing happens only when a Button raised the event.
			await Task.Delay(100);
		}
		
		await Shell.Current.Navigation.PopModalAsync();
	}
}
