#pragma warning disable CS1591

using Microsoft.Maui;
using Microsoft.Maui.Controls;
using SelvoLio.Converters;

namespace SelvoLio.Views.Kiosk.Admin.Config.Tabs
{
	public partial class GeneralAppearanceTabContent : ScrollView
	{
		private void InitializeComponent()
		{
			Resources = new ResourceDictionary();
			Resources.Add("EnumToDisplayName", new EnumToDisplayNameConverter());
			Padding = new Thickness(10d);

			var layout = new VerticalStackLayout
			{
				HorizontalOptions = LayoutOptions.Fill
			};

			// Colour palette
			var paletteLabel = new Label
			{
				Text = "Palette de couleurs",
				Style = (Style)Application.Current.Resources["LabelFieldStyle"]
			};
			layout.Children.Add(paletteLabel);

			var palettePreview = new ColorPalettePreview
			{
				Margin = new Thickness(10d, 0d, 0d, 10d)
			};
			palettePreview.SetBinding(BindableObject.BindingContextProperty, new Binding("KioskAppearanceConfig.General.Palette"));
			palettePreview.HorizontalOptions = LayoutOptions.Fill;
			layout.Children.Add(palettePreview);

			var paletteButton = new Button
			{
				Text = "Personnaliser les couleurs"
			};
			paletteButton.SetBinding(Button.CommandProperty, new Binding("OpenColorPaletteConfigurationCommand"));
			paletteButton.Margin = new Thickness(10d, 0d, 0d, 20d);
			paletteButton.HorizontalOptions = LayoutOptions.Start;
			paletteButton.WidthRequest = 250d;
			layout.Children.Add(paletteButton);

			// Wallpaper
			var wallPaperLabel = new Label
			{
				Text = "Arrière plan",
				Style = (Style)Application.Current.Resources["LabelFieldStyle"]
			};
			layout.Children.Add(wallPaperLabel);

			var wallPaperEntry = new UIImageConfigEntryView
			{
				Margin = new Thickness(10d, 0d, 0d, 10d)
			};
			wallPaperEntry.SetBinding(UIImageConfigEntryView.AdvanceCommandProperty, new Binding("OpenUIImageConfigurationCommand"));
			wallPaperEntry.SetBinding(UIImageConfigEntryView.AdvanceCommandParameterProperty, new Binding("KioskAppearanceConfig.General.WallPaper"));
			wallPaperEntry.SetBinding(UIImageConfigEntryView.CapacityProperty, new Binding("KioskAppearanceConfig.General.WallPaper.Capacity"));
			wallPaperEntry.SetBinding(UIImageConfigEntryView.ImageConfigProperty, new Binding("KioskAppearanceConfig.General.WallPaper"));
			wallPaperEntry.SetBinding(UIImageConfigEntryView.ResetCommandProperty, new Binding("ResetUIImageCommand"));
			wallPaperEntry.SetBinding(UIImageConfigEntryView.ResetCommandParameterProperty, new Binding("KioskAppearanceConfig.General.WallPaper"));
			wallPaperEntry.SetBinding(UIImageConfigEntryView.SelectCommandProperty, new Binding("SelectUIImageCommand"));
			wallPaperEntry.SetBinding(UIImageConfigEntryView.SelectCommandParameterProperty, new Binding("KioskAppearanceConfig.General.WallPaper"));
			layout.Children.Add(wallPaperEntry);

			// Banner
			var bannerLabel = new Label();
			bannerLabel.SetBinding(Label.TextProperty, new Binding("KioskAppearanceConfig.General.Banner.ConfigName"));
			bannerLabel.Style = (Style)Application.Current.Resources["LabelFieldStyle"];
			layout.Children.Add(bannerLabel);

			var bannerEntry = new UIImageConfigEntryView
			{
				Margin = new Thickness(10d, 0d, 0d, 10d)
			};
			bannerEntry.SetBinding(UIImageConfigEntryView.AdvanceCommandProperty, new Binding("OpenUIImageConfigurationCommand"));
			bannerEntry.SetBinding(UIImageConfigEntryView.AdvanceCommandParameterProperty, new Binding("KioskAppearanceConfig.General.Banner"));
			bannerEntry.SetBinding(UIImageConfigEntryView.CapacityProperty, new Binding("KioskAppearanceConfig.General.Banner.Capacity"));
			bannerEntry.SetBinding(UIImageConfigEntryView.ImageConfigProperty, new Binding("KioskAppearanceConfig.General.Banner"));
			bannerEntry.SetBinding(UIImageConfigEntryView.SelectCommandProperty, new Binding("SelectUIImageCommand"));
			bannerEntry.SetBinding(UIImageConfigEntryView.SelectCommandParameterProperty, new Binding("KioskAppearanceConfig.General.Banner"));
			layout.Children.Add(bannerEntry);

			// Border
			var borderLabel = new Label();
			borderLabel.SetBinding(Label.TextProperty, new Binding("KioskAppearanceConfig.General.Border.ConfigName"));
			borderLabel.Style = (Style)Application.Current.Resources["LabelFieldStyle"];
			layout.Children.Add(borderLabel);

			var borderEntry = new UIBorderConfigEntryView
			{
				Margin = new Thickness(10d, 0d, 0d, 10d)
			};
			borderEntry.SetBinding(UIBorderConfigEntryView.AdvanceCommandProperty, new Binding("OpenUIBorderConfigurationCommand"));
			borderEntry.SetBinding(UIBorderConfigEntryView.AdvanceCommandParameterProperty, new Binding("KioskAppearanceConfig.General.Border"));
			borderEntry.SetBinding(UIBorderConfigEntryView.BorderConfigProperty, new Binding("KioskAppearanceConfig.General.Border"));
			borderEntry.SetBinding(UIBorderConfigEntryView.CapacityProperty, new Binding("KioskAppearanceConfig.General.Border.Capacity"));
			layout.Children.Add(borderEntry);

			// Text
			var textLabel = new Label();
			textLabel.SetBinding(Label.TextProperty, new Binding("KioskAppearanceConfig.General.Text.ConfigName"));
			textLabel.Style = (Style)Application.Current.Resources["LabelFieldStyle"];
			layout.Children.Add(textLabel);

			var textEntry = new UITextEntryView
			{
				Margin = new Thickness(10d, 0d, 0d, 10d)
			};
			textEntry.SetBinding(UITextEntryView.FontSizeProperty, new Binding("KioskAppearanceConfig.General.Text.FontSizeOrDefault"));
			textEntry.SetBinding(UITextEntryView.KeyboardCommandProperty, new Binding("OpenUITextConfigurationCommand"));
			textEntry.SetBinding(UITextEntryView.KeyboardCommandParameterProperty, new Binding("KioskAppearanceConfig.General.Text"));
			textEntry.SetBinding(UITextEntryView.TextProperty, new Binding("KioskAppearanceConfig.General.Text.Text"));
			textEntry.SetBinding(UITextEntryView.TextColorProperty, new Binding("KioskAppearanceConfig.General.Text.ForeColor"));
			layout.Children.Add(textEntry);

			// OK button
			var okButtonLabel = new Label();
			okButtonLabel.SetBinding(Label.TextProperty, new Binding("KioskAppearanceConfig.General.OkButton.ConfigName"));
			okButtonLabel.Style = (Style)Application.Current.Resources["LabelFieldStyle"];
			layout.Children.Add(okButtonLabel);

			var okButtonEntry = new UIButtonConfigEntryView
			{
				Margin = new Thickness(10d, 0d, 0d, 10d)
			};
			okButtonEntry.SetBinding(UIButtonConfigEntryView.BorderCommandProperty, new Binding("OpenUIBorderConfigurationCommand"));
			okButtonEntry.SetBinding(UIButtonConfigEntryView.BorderCommandParameterProperty, new Binding("KioskAppearanceConfig.General.OkButton.Border"));
			okButtonEntry.SetBinding(UIButtonConfigEntryView.ButtonConfigProperty, new Binding("KioskAppearanceConfig.General.OkButton"));
			okButtonEntry.SetBinding(UIButtonConfigEntryView.CapacityProperty, new Binding("KioskAppearanceConfig.General.OkButton.Capacity"));
			okButtonEntry.SetBinding(UIButtonConfigEntryView.ImageCommandProperty, new Binding("OpenUIImageConfigurationCommand"));
			okButtonEntry.SetBinding(UIButtonConfigEntryView.ImageCommandParameterProperty, new Binding("KioskAppearanceConfig.General.OkButton.Image"));
			okButtonEntry.SetBinding(UIButtonConfigEntryView.TextCommandProperty, new Binding("OpenUITextConfigurationCommand"));
			okButtonEntry.SetBinding(UIButtonConfigEntryView.TextCommandParameterProperty, new Binding("KioskAppearanceConfig.General.OkButton.Text"));
			layout.Children.Add(okButtonEntry);

			// Cancel button
			var cancelButtonLabel = new Label();
			cancelButtonLabel.SetBinding(Label.TextProperty, new Binding("KioskAppearanceConfig.General.CancelButton.ConfigName"));
			cancelButtonLabel.Style = (Style)Application.Current.Resources["LabelFieldStyle"];
			layout.Children.Add(cancelButtonLabel);

			var cancelButtonEntry = new UIButtonConfigEntryView
			{
				Margin = new Thickness(10d, 0d, 0d, 10d)
			};
			cancelButtonEntry.SetBinding(UIButtonConfigEntryView.BorderCommandProperty, new Binding("OpenUIBorderConfigurationCommand"));
			cancelButtonEntry.SetBinding(UIButtonConfigEntryView.BorderCommandParameterProperty, new Binding("KioskAppearanceConfig.General.CancelButton.Border"));
			cancelButtonEntry.SetBinding(UIButtonConfigEntryView.ButtonConfigProperty, new Binding("KioskAppearanceConfig.General.CancelButton"));
			cancelButtonEntry.SetBinding(UIButtonConfigEntryView.CapacityProperty, new Binding("KioskAppearanceConfig.General.CancelButton.Capacity"));
			cancelButtonEntry.SetBinding(UIButtonConfigEntryView.ImageCommandProperty, new Binding("OpenUIImageConfigurationCommand"));
			cancelButtonEntry.SetBinding(UIButtonConfigEntryView.ImageCommandParameterProperty, new Binding("KioskAppearanceConfig.General.CancelButton.Image"));
			cancelButtonEntry.SetBinding(UIButtonConfigEntryView.TextCommandProperty, new Binding("OpenUITextConfigurationCommand"));
			cancelButtonEntry.SetBinding(UIButtonConfigEntryView.TextCommandParameterProperty, new Binding("KioskAppearanceConfig.General.CancelButton.Text"));
			layout.Children.Add(cancelButtonEntry);

			// Accessible mode height
			var accessibilityHeightEntry = new UINumericEntryView
			{
				HeightRequest = 60d,
				Margin = new Thickness(10d, 0d, 0d, 10d)
			};
			accessibilityHeightEntry.SetValue(UINumericEntryView.LabelTextProperty, "Hauteur mode accessible");
			accessibilityHeightEntry.SetBinding(UINumericEntryView.KeyboardCommandProperty, new Binding("SelectAccessibilityHeightCommand"));
			accessibilityHeightEntry.SetBinding(UINumericEntryView.TextProperty, new Binding("KioskAppearanceConfig.General.AccessibilityHeight"));
			layout.Children.Add(accessibilityHeightEntry);

			Content = layout;
		}
	}
}
