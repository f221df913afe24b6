using SelvoLio.Converters;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Shapes;
using Microsoft.Maui.Devices;
using Microsoft.Maui.Graphics;

namespace SelvoLio.Views;

public partial class WebViewDialog : ContentPage
{
	private void InitializeComponent()
	{
		var resources = new ResourceDictionary();
		Resources = resources;

		resources.Add("OpacityLight", new Color(0f, 0f, 0f, 0.53333336f));
		resources.Add("OpacityDark", new Color(0f, 0f, 0f, 0.6f));
		resources.Add("StringNullOrEmptyToBoolConverter", new StringNullOrEmptyToBoolConverter());
		resources.Add("DefaultFontFamily", "OpenSansRegular");
		resources.Add("FontSizeNormal", 14d);
		resources.Add("Gray300", new Color(0.6745098f, 0.6745098f, 0.6745098f, 1f));
		resources.Add("Gray600", new Color(0.2509804f, 0.2509804f, 0.2509804f, 1f));
		resources.Add("Gray900", new Color(0.12941177f, 0.12941177f, 0.12941177f, 1f));
		resources.Add("White", Colors.White);
		resources.Add("Black", Colors.Black);
		resources.Add("Gray200", new Color(0.78431374f, 0.78431374f, 0.78431374f, 1f));
		resources.Add("Gray500", new Color(0.43137255f, 0.43137255f, 0.43137255f, 1f));
		resources.Add("Gray100", new Color(0.88235295f, 0.88235295f, 0.88235295f, 1f));
		resources.Add("Gray400", new Color(0.5686275f, 0.5686275f, 0.5686275f, 1f));
		resources.Add("Gray950", new Color(0.078431375f, 0.078431375f, 0.078431375f, 1f));
		resources.Add("Ripple", new Color(0f, 0f, 0f, 0.2509804f));
		resources.Add("FontSizeLarge", 22d);
		resources.Add("FontSizeMedium", 18d);
		resources.Add("TitleFontFamily", "NunitoRegular");
		resources.Add("IconClose", "\uE5CD");

		global::Microsoft.Maui.Controls.BindingBase Themed(string lightKey, string darkKey) =>
			AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension { Light = resources[lightKey], Dark = resources[darkKey] });

		// Keyed styles
		var formBorderStyle = new Style(typeof(Border));
		formBorderStyle.Setters.Add(new Setter { Property = Border.StrokeProperty, Value = Themed("Gray200", "Gray200") });
		var roundRectangle = new RoundRectangle();
		roundRectangle.SetValue(RoundRectangle.CornerRadiusProperty, new CornerRadius(8d));
		formBorderStyle.Setters.Add(new Setter { Property = Border.StrokeShapeProperty, Value = roundRectangle });
		formBorderStyle.Setters.Add(new Setter { Property = View.MarginProperty, Value = new Thickness(0d) });
		formBorderStyle.Setters.Add(new Setter { Property = Border.StrokeThicknessProperty, Value = 1d });
		formBorderStyle.Setters.Add(new Setter { Property = VisualElement.BackgroundColorProperty, Value = Themed("White", "Gray900") });
		resources.Add("FormBorderStyle", formBorderStyle);

		var labelDialogTitleStyle = new Style(typeof(Label));
		labelDialogTitleStyle.Setters.Add(new Setter { Property = Label.FontFamilyProperty, Value = resources["TitleFontFamily"] });
		labelDialogTitleStyle.Setters.Add(new Setter
		{
			Property = Label.FontSizeProperty,
			Value = DeviceInfo.Idiom == DeviceIdiom.Phone ? resources["FontSizeMedium"] : resources["FontSizeLarge"]
		});
		labelDialogTitleStyle.Setters.Add(new Setter { Property = Label.FontAttributesProperty, Value = FontAttributes.Bold });
		labelDialogTitleStyle.Setters.Add(new Setter { Property = Label.HorizontalTextAlignmentProperty, Value = TextAlignment.Center });
		labelDialogTitleStyle.Setters.Add(new Setter { Property = Label.VerticalTextAlignmentProperty, Value = TextAlignment.Center });
		resources.Add("LabelDialogTitleStyle", labelDialogTitleStyle);

		var headerCloseButtonStyle = new Style(typeof(Button)) { BaseResourceKey = "HeaderButtonStyle" };
		var closeIcon = new FontImageSource();
		closeIcon.SetValue(FontImageSource.FontFamilyProperty, "MaterialIcons");
		closeIcon.SetValue(FontImageSource.GlyphProperty, resources["IconClose"]);
		closeIcon.SetValue(FontImageSource.SizeProperty, 36d);
		closeIcon.SetBinding(FontImageSource.ColorProperty, AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension { Light = Colors.Black, Dark = Colors.White }));
		headerCloseButtonStyle.Setters.Add(new Setter { Property = Button.ImageSourceProperty, Value = closeIcon });
		resources.Add("HeaderCloseButtonStyle", headerCloseButtonStyle);

		var labelMessageStyle = new Style(typeof(Label));
		labelMessageStyle.Setters.Add(new Setter { Property = Label.FontFamilyProperty, Value = resources["DefaultFontFamily"] });
		labelMessageStyle.Setters.Add(new Setter { Property = Label.FontSizeProperty, Value = resources["FontSizeMedium"] });
		labelMessageStyle.Setters.Add(new Setter { Property = View.MarginProperty, Value = new Thickness(0d, 10d) });
		labelMessageStyle.Setters.Add(new Setter { Property = Label.HorizontalTextAlignmentProperty, Value = TextAlignment.Center });
		labelMessageStyle.Setters.Add(new Setter { Property = Label.VerticalTextAlignmentProperty, Value = TextAlignment.Center });
		resources.Add("LabelMessageStyle", labelMessageStyle);

		// Implicit styles
		var labelStyle = new Style(typeof(Label));
		labelStyle.Setters.Add(new Setter { Property = Label.TextColorProperty, Value = Themed("Gray900", "White") });
		labelStyle.Setters.Add(new Setter { Property = Label.FontFamilyProperty, Value = resources["DefaultFontFamily"] });
		labelStyle.Setters.Add(new Setter { Property = Label.PaddingProperty, Value = new Thickness(0d) });
		labelStyle.Setters.Add(new Setter { Property = View.MarginProperty, Value = new Thickness(0d) });
		labelStyle.Setters.Add(new Setter { Property = Label.FontSizeProperty, Value = resources["FontSizeNormal"] });
		var labelStates = new VisualStateGroup { Name = "CommonStates" };
		labelStates.States.Add(new VisualState { Name = "Normal" });
		var labelDisabled = new VisualState { Name = "Disabled" };
		labelDisabled.Setters.Add(new Setter { Property = Label.TextColorProperty, Value = Themed("Gray300", "Gray600") });
		labelStates.States.Add(labelDisabled);
		var labelStateGroups = new VisualStateGroupList();
		labelStateGroups.Add(labelStates);
		labelStyle.Setters.Add(new Setter { Property = VisualStateManager.VisualStateGroupsProperty, Value = labelStateGroups });
		resources.Add(labelStyle);

		var pageStyle = new Style(typeof(Page)) { ApplyToDerivedTypes = true };
		pageStyle.Setters.Add(new Setter
		{
			Property = Microsoft.Maui.Controls.PlatformConfiguration.iOSSpecific.Page.UseSafeAreaProperty,
			Value = false
		});
		pageStyle.Setters.Add(new Setter
		{
			Property = Page.PaddingProperty,
			Value = new Microsoft.Maui.Controls.Internals.DynamicResource("PageSafeAreaPadding")
		});
		pageStyle.Setters.Add(new Setter { Property = VisualElement.BackgroundColorProperty, Value = Themed("White", "Black") });
		resources.Add(pageStyle);

		var gridStyle = new Style(typeof(Grid));
		gridStyle.Setters.Add(new Setter { Property = View.MarginProperty, Value = new Thickness(0d) });
		gridStyle.Setters.Add(new Setter { Property = Microsoft.Maui.Controls.Layout.PaddingProperty, Value = new Thickness(0d) });
		gridStyle.Setters.Add(new Setter { Property = Grid.ColumnSpacingProperty, Value = 0d });
		gridStyle.Setters.Add(new Setter { Property = Grid.RowSpacingProperty, Value = 0d });
		resources.Add(gridStyle);

		var borderStyle = new Style(typeof(Border));
		borderStyle.Setters.Add(new Setter { Property = Border.StrokeProperty, Value = Themed("Gray200", "Gray500") });
		borderStyle.Setters.Add(new Setter { Property = Border.StrokeShapeProperty, Value = new Rectangle() });
		borderStyle.Setters.Add(new Setter { Property = View.MarginProperty, Value = new Thickness(0d) });
		borderStyle.Setters.Add(new Setter { Property = Border.StrokeThicknessProperty, Value = 1d });
		resources.Add(borderStyle);

		var buttonStyle = new Style(typeof(Button));
		buttonStyle.Setters.Add(new Setter { Property = Button.TextColorProperty, Value = Themed("Black", "White") });
		buttonStyle.Setters.Add(new Setter { Property = VisualElement.BackgroundColorProperty, Value = Themed("Gray100", "Gray600") });
		buttonStyle.Setters.Add(new Setter { Property = Button.FontFamilyProperty, Value = resources["DefaultFontFamily"] });
		buttonStyle.Setters.Add(new Setter { Property = Button.FontSizeProperty, Value = resources["FontSizeNormal"] });
		buttonStyle.Setters.Add(new Setter { Property = Button.CornerRadiusProperty, Value = 8 });
		buttonStyle.Setters.Add(new Setter { Property = Button.PaddingProperty, Value = new Thickness(10d) });
		buttonStyle.Setters.Add(new Setter { Property = View.MarginProperty, Value = new Thickness(0d) });
		var buttonStates = new VisualStateGroup { Name = "CommonStates" };
		buttonStates.States.Add(new VisualState { Name = "Normal" });
		var buttonDisabled = new VisualState { Name = "Disabled" };
		buttonDisabled.Setters.Add(new Setter { Property = Button.TextColorProperty, Value = Themed("Gray400", "Gray200") });
		buttonDisabled.Setters.Add(new Setter { Property = VisualElement.BackgroundColorProperty, Value = Themed("Gray200", "Gray600") });
		buttonStates.States.Add(buttonDisabled);
		var buttonPressed = new VisualState { Name = "Pressed" };
		buttonPressed.Setters.Add(new Setter { Property = Button.TextColorProperty, Value = Themed("Gray950", "Gray200") });
		buttonPressed.Setters.Add(new Setter { Property = VisualElement.BackgroundColorProperty, Value = Themed("Ripple", "Ripple") });
		buttonStates.States.Add(buttonPressed);
		var buttonStateGroups = new VisualStateGroupList();
		buttonStateGroups.Add(buttonStates);
		buttonStyle.Setters.Add(new Setter { Property = VisualStateManager.VisualStateGroupsProperty, Value = buttonStateGroups });
		resources.Add(buttonStyle);

		// Page
		SetBinding(VisualElement.BackgroundColorProperty, AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension {
			Light = resources["OpacityLight"],
			Dark = resources["OpacityDark"],
			Default = resources["OpacityLight"]
		}));
		Shell.SetNavBarIsVisible(this, false);

		// Layout
		var border = new Border
		{
			Padding = new Thickness(0d),
			HorizontalOptions = LayoutOptions.Fill,
			MinimumHeightRequest = 320d,
			Style = (Style)resources["FormBorderStyle"],
			VerticalOptions = LayoutOptions.Fill
		};

		var contentGrid = new Grid
		{
			RowDefinitions = new RowDefinitionCollection(
				new RowDefinition(new GridLength(40d, GridUnitType.Absolute)),
				new RowDefinition(GridLength.Auto),
				new RowDefinition(GridLength.Star))
		};

		var headerGrid = new Grid
		{
			ColumnDefinitions = new ColumnDefinitionCollection(
				new ColumnDefinition(new GridLength(40d, GridUnitType.Absolute)),
				new ColumnDefinition(GridLength.Star),
				new ColumnDefinition(new GridLength(40d, GridUnitType.Absolute)))
		};

		var titleLabel = new Label { Style = (Style)resources["LabelDialogTitleStyle"] };
		Grid.SetColumnSpan(titleLabel, 3);
		titleLabel.SetBinding(Label.TextProperty, new Binding("Title", BindingMode.OneTime));
		var titleTap = new TapGestureRecognizer { NumberOfTapsRequired = 2 };
		titleTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("DisplayViewModelNameCommand"));
		titleLabel.GestureRecognizers.Add(titleTap);
		headerGrid.Children.Add(titleLabel);

		var closeButton = new Button();
		Grid.SetColumn(closeButton, 2);
		closeButton.SetBinding(Button.CommandProperty, new Binding("CancelCommand"));
		closeButton.Style = (Style)resources["HeaderCloseButtonStyle"];
		headerGrid.Children.Add(closeButton);

		contentGrid.Children.Add(headerGrid);

		var messageLabel = new Label();
		Grid.SetRow(messageLabel, 1);
		messageLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding("Message", BindingMode.OneTime,
			(IValueConverter)resources["StringNullOrEmptyToBoolConverter"]));
		messageLabel.Style = (Style)resources["LabelMessageStyle"];
		messageLabel.SetBinding(Label.TextProperty, new Binding("Message", BindingMode.OneTime));
		contentGrid.Children.Add(messageLabel);

		var webView = new WebView { HorizontalOptions = LayoutOptions.Fill };
		Grid.SetRow(webView, 2);
		webView.SetBinding(WebView.SourceProperty, new Binding("WebViewUrl.Url", BindingMode.OneTime));
		webView.SetBinding(WebView.UserAgentProperty, new Binding("WebViewUrl.UserAgent", BindingMode.OneTime));
		webView.VerticalOptions = LayoutOptions.Fill;
		contentGrid.Children.Add(webView);

		border.Content = contentGrid;
		Content = border;
	}
}
