/*
 * Builds the cart overlay in code: a themed backdrop around a bordered panel with header, bound
 * order lines, totals and two buttons.
 */
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Shapes;
using Microsoft.Maui.Graphics;

namespace SelvoLio.Views;

public partial class KioskCartOverlayView : ContentView
{
	private static object GetStaticResource(string key)
	{
		// Yields null when no application exists or the key is missing.
		return Application.Current != null && Application.Current.Resources.TryGetValue(key, out var value) ? value : null;
	}

	private void InitializeComponent()
	{
		var stringToColorConverter = GetStaticResource("StringToColorConverter") as IValueConverter;

		var rootGrid = new Grid();
		rootGrid.SetAppTheme<object>(VisualElement.BackgroundColorProperty, GetStaticResource("OpacityLight"), GetStaticResource("OpacityDark"));
		rootGrid.GestureRecognizers.Add(new TapGestureRecognizer());

		var cartBorder = new Border();
		cartBorder.SetValue(Border.PaddingProperty, new Thickness(0));
		cartBorder.SetBinding(VisualElement.BackgroundColorProperty, new Binding("KioskAppearanceConfig.Cart.Border.BackColor", converter: stringToColorConverter));
		cartBorder.SetBinding(VisualElement.HeightRequestProperty, new Binding("KioskAppearanceConfig.Cart.Border.HeightOrDefault"));
		cartBorder.SetValue(View.HorizontalOptionsProperty, LayoutOptions.Center);
		cartBorder.SetBinding(Border.StrokeProperty, new Binding("KioskAppearanceConfig.Cart.Border.BorderColor", converter: stringToColorConverter));
		cartBorder.SetBinding(Border.StrokeThicknessProperty, new Binding("KioskAppearanceConfig.Cart.Border.BorderWidthOrDefault"));
		cartBorder.SetBinding(View.VerticalOptionsProperty, new Binding("KioskContext.OverlayVerticalOrientation", converter: GetStaticResource("EVerticalAlignmentToLayoutOptionsConverter") as IValueConverter));
		cartBorder.SetBinding(VisualElement.WidthRequestProperty, new Binding("KioskAppearanceConfig.Cart.Border.WidthOrDefault"));

		var borderShape = new RoundRectangle();
		borderShape.SetBinding(RoundRectangle.CornerRadiusProperty, new Binding("KioskAppearanceConfig.Cart.Border.CornerRadius", converter: GetStaticResource("StringToCornerRadiusConverter") as IValueConverter));
		cartBorder.SetValue(Border.StrokeShapeProperty, borderShape);

		var contentGrid = new Grid
		{
			RowDefinitions =
			{
				new RowDefinition(GridLength.Auto),
				new RowDefinition(GridLength.Star),
				new RowDefinition(GridLength.Auto),
				new RowDefinition(GridLength.Auto)
			}
		};

		// Header
		var headerGrid = new Grid
		{
			Padding = new Thickness(20, 15),
			ColumnDefinitions =
			{
				new ColumnDefinition(GridLength.Auto),
				new ColumnDefinition(GridLength.Star),
				new ColumnDefinition(GridLength.Auto)
			}
		};
		Grid.SetRow(headerGrid, 0);
		headerGrid.SetBinding(VisualElement.BackgroundColorProperty, new Binding("KioskAppearanceConfig.Cart.Border.BackColor", converter: stringToColorConverter));

		var titleLayout = new HorizontalStackLayout
		{
			Spacing = 10,
			VerticalOptions = LayoutOptions.Center
		};
		Grid.SetColumn(titleLayout, 0);

		var cartIcon = new FontImageSource
		{
			FontFamily = "MaterialIcons",
			Size = 64
		};
		cartIcon.SetValue(FontImageSource.GlyphProperty, GetStaticResource("IconShoppingCart"));
		cartIcon.SetBinding(FontImageSource.ColorProperty, new Binding("KioskAppearanceConfig.General.Palette.Primary", converter: stringToColorConverter));

		var cartImage = new Image
		{
			HeightRequest = 32,
			VerticalOptions = LayoutOptions.Center,
			WidthRequest = 32,
			Source = cartIcon
		};
		titleLayout.Children.Add(cartImage);

		var titleText = new UITextView();
		titleText.SetBinding(UITextView.TextProperty, new Binding("KioskAppearanceConfig.Cart.Title.Text"));
		titleText.SetBinding(UITextView.TextConfigProperty, new Binding("KioskAppearanceConfig.Cart.Title"));
		titleText.SetValue(View.VerticalOptionsProperty, LayoutOptions.Center);
		titleLayout.Children.Add(titleText);
		headerGrid.Children.Add(titleLayout);

		var closeButton = new ImageButton
		{
			HeightRequest = 40,
			HorizontalOptions = LayoutOptions.End,
			VerticalOptions = LayoutOptions.Start,
			WidthRequest = 40
		};
		Grid.SetColumn(closeButton, 2);
		closeButton.SetBinding(ImageButton.CommandProperty, new Binding("CloseCommand"));
		closeButton.SetValue(VisualElement.StyleProperty, GetStaticResource("TransparentImageButton"));

		var closeIcon = new FontImageSource
		{
			FontFamily = "MaterialIcons",
			Size = 36
		};
		closeIcon.SetValue(FontImageSource.GlyphProperty, GetStaticResource("IconClose"));
		closeIcon.SetBinding(FontImageSource.ColorProperty, new Binding("KioskAppearanceConfig.Cart.Title.ForeColor", converter: stringToColorConverter));
		closeButton.Source = closeIcon;
		headerGrid.Children.Add(closeButton);
		contentGrid.Children.Add(headerGrid);

		// Cart lines
		var linesView = new CollectionView
		{
			Margin = new Thickness(20, 10),
			SelectionMode = SelectionMode.None,
			ItemsLayout = new LinearItemsLayout(ItemsLayoutOrientation.Vertical) { ItemSpacing = 8 }
		};
		Grid.SetRow(linesView, 1);
		linesView.SetBinding(ItemsView.ItemsSourceProperty, new Binding("SalesOrderDetailModels"));

		var emptyLayout = new VerticalStackLayout
		{
			HorizontalOptions = LayoutOptions.Center,
			Spacing = 20,
			VerticalOptions = LayoutOptions.Center
		};
		emptyLayout.Children.Add(new Label
		{
			FontSize = 80,
			HorizontalOptions = LayoutOptions.Center,
			Text = "🛒"
		});
		var emptyLabel = new Label
		{
			FontSize = 28,
			HorizontalOptions = LayoutOptions.Center,
			Text = "Votre panier est vide"
		};
		emptyLabel.SetAppThemeColor(Label.TextColorProperty, Colors.Gray, Colors.LightGray);
		emptyLayout.Children.Add(emptyLabel);
		linesView.EmptyView = emptyLayout;

		linesView.ItemTemplate = CreateCartItemTemplate();
		contentGrid.Children.Add(linesView);

		// Totals
		var totalsGrid = new Grid
		{
			Padding = new Thickness(10, 8),
			ColumnDefinitions =
			{
				new ColumnDefinition(GridLength.Star),
				new ColumnDefinition(GridLength.Auto)
			}
		};
		Grid.SetRow(totalsGrid, 2);
		totalsGrid.SetBinding(VisualElement.BackgroundColorProperty, new Binding("KioskAppearanceConfig.Cart.Border.BackColor", converter: stringToColorConverter));

		var totalQtyText = new UITextView();
		Grid.SetColumn(totalQtyText, 0);
		totalQtyText.SetValue(View.HorizontalOptionsProperty, LayoutOptions.Start);
		totalQtyText.SetBinding(UITextView.TextProperty, new Binding("TotalQtyText"));
		totalQtyText.SetBinding(UITextView.TextConfigProperty, new Binding("KioskAppearanceConfig.Cart.TotalQtyLabel"));
		totalQtyText.SetValue(View.VerticalOptionsProperty, LayoutOptions.Center);
		totalsGrid.Children.Add(totalQtyText);

		var totalPriceText = new UITextView();
		Grid.SetColumn(totalPriceText, 1);
		totalPriceText.SetValue(View.HorizontalOptionsProperty, LayoutOptions.End);
		totalPriceText.SetBinding(UITextView.TextProperty, new Binding("TotalPriceText"));
		totalPriceText.SetBinding(UITextView.TextConfigProperty, new Binding("KioskAppearanceConfig.Cart.TotalLabel"));
		totalPriceText.SetValue(View.VerticalOptionsProperty, LayoutOptions.Center);
		totalsGrid.Children.Add(totalPriceText);
		contentGrid.Children.Add(totalsGrid);

		// Buttons
		var buttonsLayout = new VerticalStackLayout
		{
			Padding = new Thickness(10, 0, 10, 10),
			Spacing = 8
		};
		Grid.SetRow(buttonsLayout, 3);
		buttonsLayout.SetBinding(VisualElement.BackgroundColorProperty, new Binding("KioskAppearanceConfig.Cart.Border.BackColor", converter: stringToColorConverter));

		var payButton = new UIVButtonView();
		payButton.SetBinding(UIVButtonView.ButtonConfigProperty, new Binding("KioskAppearanceConfig.Cart.PayButton"));
		payButton.SetValue(UIVButtonView.ButtonHorizontalOptionsProperty, LayoutOptions.Fill);
		payButton.SetBinding(UIVButtonView.CommandProperty, new Binding("PayCommand"));
		payButton.SetBinding(UIVButtonView.TextProperty, new Binding("KioskAppearanceConfig.Cart.PayButton.Text.Text"));
		buttonsLayout.Children.Add(payButton);

		var backButton = new UIVButtonView();
		backButton.SetBinding(UIVButtonView.ButtonConfigProperty, new Binding("KioskAppearanceConfig.Cart.BackButton"));
		backButton.SetValue(UIVButtonView.ButtonHorizontalOptionsProperty, LayoutOptions.Fill);
		backButton.SetBinding(UIVButtonView.CommandProperty, new Binding("CloseCommand"));
		backButton.SetBinding(UIVButtonView.TextProperty, new Binding("KioskAppearanceConfig.Cart.BackButton.Text.Text"));
		buttonsLayout.Children.Add(backButton);
		contentGrid.Children.Add(buttonsLayout);

		cartBorder.Content = contentGrid;
		rootGrid.Children.Add(cartBorder);
		Content = rootGrid;
	}
}
