using System;
using MudBlazor.Services;
#if ANDROID || IOS || MACCATALYST || WINDOWS
using BarcodeScanning;
#endif
using Brimera.Infrastructure;
using Microsoft.AspNetCore.Components.WebView;
using Microsoft.AspNetCore.Components.Routing;
#if WINDOWS
using Microsoft.Windows.ApplicationModel.DynamicDependency;
using RenriLia.Kiosk.Platforms.Windows;
#endif
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Maui.Storage;
using Plugin.Maui.Biometric;

namespace SelvoLio.Views;

public partial class LaunchView : ContentPage, IPosWebViewChange, IDisposable
{

	private void AddLaunchStyles()
	{
		var gray900 = (Color)Resources["Gray900"];
		var white = (Color)Resources["White"];
		var fontSizeLarge = (double)Resources["FontSizeLarge"];
		var fontSizeMedium = (double)Resources["FontSizeMedium"];

		var labelStyle = new Style(typeof(Label));
		labelStyle.Setters.Add(new Setter { Property = Label.FontFamilyProperty, Value = "OpenSansRegular" });
		labelStyle.Setters.Add(new Setter { Property = View.HorizontalOptionsProperty, Value = LayoutOptions.Center });
		labelStyle.Setters.Add(new Setter { Property = Label.HorizontalTextAlignmentProperty, Value = TextAlignment.Center });
		labelStyle.Setters.Add(new Setter { Property = Label.VerticalTextAlignmentProperty, Value = TextAlignment.Start });
		labelStyle.Setters.Add(new Setter { Property = Label.TextColorProperty, Value = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension { Light = gray900, Dark = white }) });
		Resources.Add("LaunchLabelStyle", labelStyle);

		var titleStyle = new Style(typeof(Label));
		titleStyle.Setters.Add(new Setter { Property = Label.FontFamilyProperty, Value = "NunitoRegular" });
		titleStyle.Setters.Add(new Setter { Property = Label.TextColorProperty, Value = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension { Light = gray900, Dark = white }) });
		titleStyle.Setters.Add(new Setter { Property = Label.FontAttributesProperty, Value = FontAttributes.Bold });
		titleStyle.Setters.Add(new Setter { Property = Label.HorizontalTextAlignmentProperty, Value = TextAlignment.Center });
		titleStyle.Setters.Add(new Setter { Property = Label.VerticalTextAlignmentProperty, Value = TextAlignment.Center });
		var titleFontSize = new OnIdiom<double> { Default = fontSizeLarge, Phone = fontSizeMedium, Tablet = fontSizeLarge };
		titleStyle.Setters.Add(new Setter { Property = Label.FontSizeProperty, Value = (double)titleFontSize });
		Resources.Add("LaunchTitleStyle", titleStyle);

		var settingsIcon = new FontImageSource
		{
			FontFamily = "MaterialIcons",
			Glyph = "\uE8B8",
			Size = 36d
		};
		settingsIcon.SetAppThemeColor(FontImageSource.ColorProperty, Colors.Black, Colors.White);
		var settingsButtonStyle = new Style(typeof(Button))
		{
			BaseResourceKey = "HeaderButtonStyle"
		};
		settingsButtonStyle.Setters.Add(new Setter { Property = Button.ImageSourceProperty, Value = settingsIcon });
		Resources.Add("SettingsButtonStyle", settingsButtonStyle);

		var gridStyle = new Style(typeof(Grid));
		gridStyle.Setters.Add(new Setter { Property = View.MarginProperty, Value = new Thickness(0d) });
		gridStyle.Setters.Add(new Setter { Property = Microsoft.Maui.Controls.Layout.PaddingProperty, Value = new Thickness(0d) });
		gridStyle.Setters.Add(new Setter { Property = Grid.ColumnSpacingProperty, Value = 0d });
		gridStyle.Setters.Add(new Setter { Property = Grid.RowSpacingProperty, Value = 0d });
		Resources.Add("LaunchGridStyle", gridStyle);
	}
}
