/*
 * Builds the product selection page in code. It binds the header, the category and keyword
 * filters, the select-all checkbox, the product list, the totals and the validate button to
 * properties and commands on the binding context.
 */
using SelvoLio.Behaviors;
using SelvoLio.Resources.Languages;
using SelvoLio.ViewModels;
using Brimera.Objects.Services;
using Microsoft.Extensions.Logging;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Devices;
using Microsoft.Maui.Graphics;

namespace SelvoLio.Views;

public partial class SelectProductDialog : ContentPage
{
	public SelectProductDialog()
	{
		InitializeComponent();
	}

	/// <summary>
	/// Builds the page in code.
	/// </summary>
	private void InitializeComponent()
	{
		Title = "ProductListTitle";
		Shell.SetNavBarIsVisible(this, false);
		Shell.SetBackButtonBehavior(this, new BackButtonBehavior { IsEnabled = false, IsVisible = false });

		var productListPhoneTemplate = new DataTemplate(LoadProductItemTemplate);
		Resources.Add("ProductListPhoneTemplate", productListPhoneTemplate);
		var productListTabletTemplate = new DataTemplate(new ProductItemTemplate(this).LoadDataTemplate);
		Resources.Add("ProductListTabletTemplate", productListTabletTemplate);
		Resources.Add("ProductListTemplateSelector", new ProductListTemplateSelector
		{
			ProductListPhoneTemplate = (DataTemplate)FindResource("ProductListPhoneTemplate"),
			ProductListTabletTemplate = (DataTemplate)FindResource("ProductListTabletTemplate")
		});

		var rootGrid = new Grid
		{
			RowDefinitions = new RowDefinitionCollection(
				new RowDefinition(60),
				new RowDefinition(50),
				new RowDefinition(40),
				new RowDefinition(1),
				new RowDefinition(GridLength.Star),
				new RowDefinition(20),
				new RowDefinition(20),
				new RowDefinition(GridLength.Auto))
		};

		// Header
		var headerGrid = new Grid
		{
			ColumnDefinitions = new ColumnDefinitionCollection(
				new ColumnDefinition(60),
				new ColumnDefinition(GridLength.Star),
				new ColumnDefinition(60)),
			Style = (Style)FindResource("HeaderGridStyle")
		};
		Grid.SetRow(headerGrid, 0);

		var viewModelNameLabel = new Label();
		Grid.SetColumn(viewModelNameLabel, 1);
		viewModelNameLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsViewModelNameVisible"));
		viewModelNameLabel.Style = (Style)FindResource("LabelViewModelNameStyle");
		viewModelNameLabel.SetBinding(Label.TextProperty, new Binding("ViewModelName"));
		headerGrid.Children.Add(viewModelNameLabel);

		var titleLabel = new Label();
		Grid.SetColumn(titleLabel, 1);
		titleLabel.Style = (Style)FindResource("LabelTitleStyle");
		titleLabel.SetBinding(Label.TextProperty, new Binding("Title"));
		var titleTap = new TapGestureRecognizer { NumberOfTapsRequired = 2 };
		titleTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("DisplayViewModelNameCommand"));
		titleLabel.GestureRecognizers.Add(titleTap);
		headerGrid.Children.Add(titleLabel);

		var closeButton = new Button();
		Grid.SetColumn(closeButton, 2);
		closeButton.SetBinding(Button.CommandProperty, new Binding("CancelCommand"));
		closeButton.Style = (Style)FindResource("HeaderCloseButtonStyle");
		headerGrid.Children.Add(closeButton);

		rootGrid.Children.Add(headerGrid);

		// Filters
		var filterLayout = new HorizontalStackLayout();
		Grid.SetRow(filterLayout, 1);

		var categoryBorder = new Border
		{
			Margin = new Thickness(4),
			HeightRequest = 35,
			Style = (Style)FindResource("FormBorderStyle"),
			WidthRequest = 160
		};
		Grid.SetRow(categoryBorder, 0);
		var categoryTap = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
		categoryTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("SelectSubCategoryCommand"));
		categoryBorder.GestureRecognizers.Add(categoryTap);
		categoryBorder.Behaviors.Add(new PressTouchBehavior());

		var categoryGrid = new Grid
		{
			Padding = new Thickness(8, 0),
			ColumnDefinitions = new ColumnDefinitionCollection(
				new ColumnDefinition(GridLength.Star),
				new ColumnDefinition(35)),
			RowDefinitions = new RowDefinitionCollection(
				new RowDefinition(GridLength.Star),
				new RowDefinition(GridLength.Star))
		};

		var categoryPlaceholderLabel = new Label();
		Grid.SetRowSpan(categoryPlaceholderLabel, 2);
		categoryPlaceholderLabel.SetBinding(VisualElement.IsVisibleProperty,
			new Binding("CategoryFilter", converter: (IValueConverter)FindResource("InverseStringNullOrEmptyToBoolConverter")));
		categoryPlaceholderLabel.Text = "Catégorie";
		categoryPlaceholderLabel.TextColor = (Color)FindResource("Gray200");
		categoryPlaceholderLabel.VerticalOptions = LayoutOptions.Center;
		categoryGrid.Children.Add(categoryPlaceholderLabel);

		var categoryLabel = new Label();
		Grid.SetRow(categoryLabel, 0);
		Grid.SetColumn(categoryLabel, 0);
		categoryLabel.SetBinding(Label.TextProperty, new Binding("CategoryFilter"));
		categoryGrid.Children.Add(categoryLabel);

		var subCategoryLabel = new Label { Margin = new Thickness(0, -4, 0, 0) };
		Grid.SetRow(subCategoryLabel, 1);
		Grid.SetColumn(subCategoryLabel, 0);
		subCategoryLabel.SetBinding(Label.TextProperty, new Binding("SubCategoryFilter"));
		categoryGrid.Children.Add(subCategoryLabel);

		var selectCategoryButton = new Button();
		Grid.SetRowSpan(selectCategoryButton, 2);
		Grid.SetColumn(selectCategoryButton, 1);
		selectCategoryButton.SetBinding(Button.CommandProperty, new Binding("SelectSubCategoryCommand"));
		selectCategoryButton.HeightRequest = 35;
		selectCategoryButton.Style = (Style)FindResource("InnerSelectButtonStyle");
		selectCategoryButton.WidthRequest = 35;
		categoryGrid.Children.Add(selectCategoryButton);

		categoryBorder.Content = categoryGrid;
		filterLayout.Children.Add(categoryBorder);

		var keywordEntry = new Entry { Style = (Style)FindResource("EntryKeywordFilterStyle") };
		keywordEntry.SetBinding(Entry.TextProperty, new Binding("KeywordFilter"));
		filterLayout.Children.Add(keywordEntry);

		rootGrid.Children.Add(filterLayout);

		// Select all
		var selectAllGrid = new Grid
		{
			ColumnDefinitions = new ColumnDefinitionCollection(
				new ColumnDefinition(GridLength.Auto),
				new ColumnDefinition(GridLength.Star),
				new ColumnDefinition(GridLength.Star))
		};
		Grid.SetRow(selectAllGrid, 2);

		var selectAllCheckBox = new CheckBox();
		selectAllCheckBox.SetBinding(CheckBox.IsCheckedProperty, new Binding("IsAllSelected", BindingMode.TwoWay));
		selectAllCheckBox.WidthRequest = 40;
		selectAllGrid.Children.Add(selectAllCheckBox);

		var selectAllLabel = new Label
		{
			Text = CarreAppRes.SelectAll,
			VerticalOptions = LayoutOptions.Center
		};
		Grid.SetColumn(selectAllLabel, 1);
		selectAllGrid.Children.Add(selectAllLabel);

		rootGrid.Children.Add(selectAllGrid);

		var topLine = new BoxView
		{
			Style = (Style)FindResource("BoxViewLineStyle"),
			VerticalOptions = LayoutOptions.Start
		};
		Grid.SetRow(topLine, 3);
		rootGrid.Children.Add(topLine);

		// Products
		var productsView = new CollectionView();
		Grid.SetRow(productsView, 4);
		productsView.SetBinding(ItemsView.ItemsSourceProperty, new Binding("Products"));
		productsView.VerticalScrollBarVisibility = ScrollBarVisibility.Always;
		productsView.ItemsLayout = new GridItemsLayout(ItemsLayoutOrientation.Vertical);
		productsView.ItemTemplate = new ProductListTemplateSelector
		{
			ProductListPhoneTemplate = productListPhoneTemplate,
			ProductListTabletTemplate = productListTabletTemplate
		};
		rootGrid.Children.Add(productsView);

		var bottomLine = new BoxView
		{
			HeightRequest = 1,
			Color = (Color)FindResource("Gray300")
		};
		Grid.SetRow(bottomLine, 5);
		rootGrid.Children.Add(bottomLine);

		// Totals
		var totalsLayout = new VerticalStackLayout { Padding = new Thickness(4, 0, 0, 0) };
		Grid.SetRow(totalsLayout, 6);

		var totalProductLabel = new Label();
		totalProductLabel.SetBinding(Label.TextProperty, new Binding("TotalProduct", stringFormat: "Total : {0}"));
		totalsLayout.Children.Add(totalProductLabel);

		var totalSelectedLabel = new Label();
		totalSelectedLabel.SetBinding(Label.TextProperty, new Binding("TotalSelected", stringFormat: "Total sélectionnés : {0}"));
		totalsLayout.Children.Add(totalSelectedLabel);

		rootGrid.Children.Add(totalsLayout);

		// Validation
		var validButton = new Button();
		Grid.SetRow(validButton, 7);
		validButton.SetBinding(Button.CommandProperty, new Binding("ValidProductCommand"));
		validButton.Style = (Style)FindResource("ValidButtonStyle");
		validButton.Text = "Valider";
		bool isPhone = DeviceInfo.Idiom == DeviceIdiom.Phone;
		validButton.HeightRequest = isPhone ? 44 : 50;
		validButton.WidthRequest = isPhone ? 100 : 150;
		rootGrid.Children.Add(validButton);

		Content = rootGrid;
	}

	/// <summary>
	/// Looks up the page's own resources first, then the application's; a key found in neither
	/// throws KeyNotFoundException, so a missing style fails at page construction.
	/// </summary>
	private object FindResource(string key)
	{
		// Page resources are checked first, so the templates added earlier in construction are
		// found here before any application resource with the same key.
		if (Resources.TryGetValue(key, out var value))
			return value;
		if (Application.Current != null && Application.Current.Resources.TryGetValue(key, out value))
			return value;
		throw new KeyNotFoundException($"Resource '{key}' not found.");
	}
}
