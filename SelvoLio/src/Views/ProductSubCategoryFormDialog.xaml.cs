/*
 * Builds a subcategory editing dialog in code, with each control bound to the view model in the
 * BindingContext. A four-row grid holds a header, a row of tabs, tab panels and a footer. Tapping
 * a tab sends its name to SelectTabCommand, and each panel shows only while its matching flag is
 * true. The header back button and the footer Valid button both run ValidCommand, and
 * IsEditionMode shows one and hides the other.
 */
using SelvoLio.Resources.Languages;
using SelvoLio.Views.Products.Admin.ProductCategory.ProductSubCategoryForm;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Devices;
using Microsoft.Maui.Layouts;

namespace SelvoLio.Views;

public partial class ProductSubCategoryFormDialog : ContentPage
{
	/// <summary>
	/// Builds the page in code; every binding path resolves against the BindingContext, so the view
	/// model must expose these property and command names or the bindings fail silently.
	/// </summary>
	private void InitializeComponent()
	{
		SetBinding(Page.TitleProperty, new Binding("Title"));
		this.SetAppTheme<object>(VisualElement.BackgroundColorProperty, FindResource<object>("OpacityLight"), FindResource<object>("OpacityDark"));
		Shell.SetNavBarIsVisible(this, false);

		var layout = new Grid
		{
			RowDefinitions =
			{
				new RowDefinition(new GridLength(60)),
				new RowDefinition(GridLength.Auto),
				new RowDefinition(GridLength.Star),
				new RowDefinition(new GridLength(50)),
			},
		};

		// Header
		var header = new Grid
		{
			ColumnDefinitions =
			{
				new ColumnDefinition(new GridLength(60)),
				new ColumnDefinition(GridLength.Star),
				new ColumnDefinition(new GridLength(60)),
			},
			Style = FindResource<Style>("HeaderGridStyle"),
		};

		var backButton = new Button { Style = FindResource<Style>("HeaderGoBackwardButtonStyle") };
		backButton.SetBinding(Button.CommandProperty, new Binding("ValidCommand"));
		backButton.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsEditionMode"));
		header.Add(backButton, 0);

		var viewModelNameLabel = new Label { Style = FindResource<Style>("LabelViewModelNameStyle") };
		viewModelNameLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsViewModelNameVisible"));
		viewModelNameLabel.SetBinding(Label.TextProperty, new Binding("ViewModelName"));
		header.Add(viewModelNameLabel, 1);

		var titleLabel = new Label { Style = FindResource<Style>("LabelTitleStyle") };
		titleLabel.SetBinding(Label.TextProperty, new Binding("Title"));
		var titleTap = new TapGestureRecognizer { NumberOfTapsRequired = 2 };
		titleTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("DisplayViewModelNameCommand"));
		titleLabel.GestureRecognizers.Add(titleTap);
		header.Add(titleLabel, 1);

		var closeButton = new Button { Style = FindResource<Style>("HeaderCloseButtonStyle") };
		closeButton.SetBinding(Button.CommandProperty, new Binding("CancelCommand"));
		header.Add(closeButton, 2);

		layout.Add(header, 0, 0);

		// Tabs
		var tabs = new FlexLayout
		{
			Margin = new Thickness(4, 0, 4, 0),
			AlignItems = FlexAlignItems.Start,
			Direction = FlexDirection.Row,
			JustifyContent = FlexJustify.Start,
			Wrap = FlexWrap.Wrap,
		};
		tabs.Add(CreateTab(ProductSubCategoryFormRes.General, "General", "IsGeneralTabSelected"));
		tabs.Add(CreateTab(ProductSubCategoryFormRes.Appearance, "Appearance", "IsAppearanceTabSelected"));
		tabs.Add(CreateTab(ProductSubCategoryFormRes.Options, "Options", "IsOptionsTabSelected"));
		layout.Add(tabs, 0, 1);

		// Tab contents
		var content = new Grid
		{
			Padding = new Thickness(5),
			HorizontalOptions = LayoutOptions.Center,
			MaximumWidthRequest = 880,
		};

		var generalPanel = new Grid();
		generalPanel.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsGeneralTabSelected"));
		var fields = new VerticalStackLayout();
		AddField(fields, ProductSubCategoryFormRes.Code, "LabelFieldStyle", "SubCategory.Code");
		AddField(fields, ProductSubCategoryFormRes.Name, "LabelRequiredFieldStyle", "SubCategory.Name");
		AddField(fields, ProductSubCategoryFormRes.Description, "LabelFieldStyle", "SubCategory.Description");
		AddField(fields, ProductSubCategoryFormRes.AccountNumber, "LabelFieldStyle", "SubCategory.AccountingAccountGroupCode");
		generalPanel.Add(new ScrollView { Padding = new Thickness(10), Content = fields });
		content.Add(generalPanel);

		var appearancePanel = new Grid();
		appearancePanel.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsAppearanceTabSelected"));
		var appearanceLayout = new Grid
		{
			RowDefinitions =
			{
				new RowDefinition(new GridLength(130)),
				new RowDefinition(GridLength.Star),
			},
		};

		var appearanceButtons = new Grid
		{
			ColumnDefinitions =
			{
				new ColumnDefinition(GridLength.Star),
				new ColumnDefinition(GridLength.Star),
				new ColumnDefinition(GridLength.Star),
			},
			ColumnSpacing = 10,
			HorizontalOptions = LayoutOptions.Center,
		};
		appearanceButtons.Add(CreateAppearanceButton(ProductSubCategoryFormRes.ForeColor, "SelectSubCategoryForeColorCommand"), 0);
		appearanceButtons.Add(CreateAppearanceButton(ProductSubCategoryFormRes.BackColor, "SelectSubCategoryBackColorCommand"), 1);
		appearanceButtons.Add(CreateAppearanceButton(ProductSubCategoryFormRes.SelectPredefinedImage, "SelectSubCategoryImageCommand"), 2);
		appearanceLayout.Add(appearanceButtons, 0, 0);

		var previewLayout = new Grid
		{
			HorizontalOptions = LayoutOptions.Center,
			RowDefinitions =
			{
				new RowDefinition(GridLength.Star),
				new RowDefinition(new GridLength(50)),
			},
			VerticalOptions = LayoutOptions.Center,
		};

		var preview = new Border
		{
			HeightRequest = 130,
			HorizontalOptions = LayoutOptions.Center,
			Style = FindResource<Style>("FormBorderStyle"),
			VerticalOptions = LayoutOptions.Center,
			WidthRequest = 200,
		};
		preview.SetBinding(VisualElement.BackgroundColorProperty, new Binding("SubCategory.BackColor"));

		var previewContent = new Grid
		{
			RowDefinitions =
			{
				new RowDefinition(GridLength.Star),
				new RowDefinition(GridLength.Star),
			},
		};

		var previewImage = new Image
		{
			Margin = new Thickness(0, 20, 0, 0),
			Aspect = Aspect.AspectFit,
			HeightRequest = 48,
			VerticalOptions = LayoutOptions.Start,
			WidthRequest = 48,
		};
		previewImage.SetBinding(Image.SourceProperty, new Binding("SubCategory.ImageSource", converter: FindResource<IValueConverter>("ProductImageToImageSourceConverter")));
		previewContent.Add(previewImage, 0, 0);

		var previewName = new Label
		{
			HorizontalOptions = LayoutOptions.Center,
			Style = FindResource<Style>("LabelAppStyle"),
			VerticalOptions = LayoutOptions.Center,
		};
		previewName.SetBinding(Label.TextProperty, new Binding("SubCategory.Name"));
		previewName.SetBinding(Label.TextColorProperty, new Binding("SubCategory.ForeColor"));
		previewContent.Add(previewName, 0, 1);

		preview.Content = previewContent;
		previewLayout.Add(preview, 0, 0);
		appearanceLayout.Add(previewLayout, 0, 1);
		appearancePanel.Add(appearanceLayout);
		content.Add(appearancePanel);

		layout.Add(content, 0, 2);

		// Footer
		var validButton = new Button
		{
			Style = FindResource<Style>("ValidButtonStyle"),
			Text = AppRes.Valid,
		};
		validButton.SetBinding(Button.CommandProperty, new Binding("ValidCommand"));
		validButton.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsEditionMode", converter: FindResource<IValueConverter>("InverseBoolConverter")));
		layout.Add(validButton, 0, 3);

		Content = new Border
		{
			Margin = new Thickness(10, 10, 10, 10),
			HorizontalOptions = LayoutOptions.Fill,
			MaximumWidthRequest = 900,
			MinimumHeightRequest = 340,
			Style = FindResource<Style>("FormBorderStyle"),
			VerticalOptions = LayoutOptions.Fill,
			Content = layout,
		};
	}

	private static Border CreateTab(string text, string tabName, string selectedPath)
	{
		var tab = new Border { Style = FindResource<Style>("TabBorder") };
		// The highlight follows the view model's flag through the converter, not the tap itself,
		// so a tab stays unhighlighted until the command sets that flag.
		tab.SetBinding(VisualElement.BackgroundColorProperty, new Binding(selectedPath, converter: FindResource<IValueConverter>("BoolToSelectedBackgroundColorConverter")));

		// The tab name is passed as the command parameter, so SelectTabCommand must recognise each
		// string given here.
		var tap = new TapGestureRecognizer { CommandParameter = tabName, NumberOfTapsRequired = 1 };
		tap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("SelectTabCommand"));
		tab.GestureRecognizers.Add(tap);

		tab.Content = new Label
		{
			HorizontalOptions = LayoutOptions.Center,
			HorizontalTextAlignment = TextAlignment.Center,
			LineBreakMode = LineBreakMode.MiddleTruncation,
			Text = text,
			VerticalTextAlignment = TextAlignment.Center,
			FontSize = DeviceInfo.Idiom == DeviceIdiom.Phone
				? FindResource<double>("FontSizeNormal")
				: FindResource<double>("FontSizeMedium"),
		};
		return tab;
	}

	private static void AddField(VerticalStackLayout fields, string caption, string labelStyle, string path)
	{
		// The caption label comes first, so the stack alternates caption, entry, caption, entry in
		// call order.
		fields.Add(new Label { Style = FindResource<Style>(labelStyle), Text = caption });

		var entry = new Entry { Style = FindResource<Style>("EntryFieldStyle") };
		// Entry.Text binds two-way by default, so typing writes straight back to the given
		// SubCategory property.
		entry.SetBinding(Entry.TextProperty, new Binding(path));
		fields.Add(entry);
	}

	private static Button CreateAppearanceButton(string text, string commandPath)
	{
		var button = new Button
		{
			HeightRequest = 70,
			LineBreakMode = LineBreakMode.WordWrap,
			Text = text,
		};
		button.SetBinding(Button.CommandProperty, new Binding(commandPath));
		return button;
	}

	private static T FindResource<T>(string key)
	{
		// Throws if the key is absent or the resource has a different type, so each style and
		// converter key must exist in the application resources before the page is built.
		return (T)Application.Current!.Resources[key];
	}
}
