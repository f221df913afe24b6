/*
 * Builds, in code, the look of one row in a product list: a grid with a selection check box on the
 * left, a details grid on the right and a thin separator row below. Each row binds to an item that
 * exposes IsSelected and a Product, and shows the product's fields as labels and coloured tags
 * whose visibility follows flags or converters. Tapping the details runs EditProductCommand, found
 * on the nearest ProductListViewModel up the visual tree, with the row item as its parameter.
 * Styles, font sizes and converters all come through FindTemplateResource, which looks in the
 * page's resources and then the application's.
 */
using SelvoLio.Behaviors;
using SelvoLio.ViewModels;
using Microsoft.Maui.Controls.Shapes;

namespace SelvoLio.Views;

public partial class ProductListView : ContentPage
{

	/// <summary>
	/// The returned DataTemplate holds only a factory, so every control, event handler, behavior
	/// and gesture below is created again for each row, and each resource lookup runs again at each
	/// creation.
	/// </summary>
	private DataTemplate CreateProductItemTemplate()
	{
		return new DataTemplate(() =>
		{
			// Column 0 sizes to the 40-wide selection cell and column 1 takes the rest. Row 1 is
			// one unit high and holds only the separator.
			var itemGrid = new Grid
			{
				ColumnDefinitions = { new ColumnDefinition(GridLength.Auto), new ColumnDefinition(GridLength.Star) },
				RowDefinitions = { new RowDefinition(GridLength.Star), new RowDefinition(new GridLength(1)) },
				Style = (Style)FindTemplateResource("SelectableGrid")
			};

			// Selection column
			var selectionGrid = new Grid { IsVisible = true, WidthRequest = 40 };
			var selectionCheckBox = new CheckBox { Margin = new Thickness(0, 0, 0, 0), HorizontalOptions = LayoutOptions.Center };
			// The handler is attached before the binding, so it also fires when the binding pushes
			// a true IsSelected into the box, not only on user taps.
			selectionCheckBox.CheckedChanged += CheckBox_CheckedChanged;
			// TwoWay writes a user's tick back to the item's IsSelected, so selection survives
			// when the row is recycled and rebuilt.
			selectionCheckBox.SetBinding(CheckBox.IsCheckedProperty, new Binding("IsSelected", BindingMode.TwoWay));
			selectionGrid.Children.Add(selectionCheckBox);
			// Grid.Add takes the column before the row, here column 0 and row 0.
			itemGrid.Add(selectionGrid, 0, 0);

			// Product details
			var detailsGrid = new Grid
			{
				Margin = new Thickness(6, 0),
				ColumnDefinitions =
				{
					new ColumnDefinition(new GridLength(0)),
					new ColumnDefinition(GridLength.Star),
					new ColumnDefinition(GridLength.Star),
					new ColumnDefinition(new GridLength(74))
				},
				RowDefinitions =
				{
					new RowDefinition(new GridLength(22)),
					new RowDefinition(new GridLength(18)),
					new RowDefinition(new GridLength(18)),
					new RowDefinition(new GridLength(22))
				}
			};
			// Four columns: column 0 has zero width, so content starts at column 1. Columns 1 and
			// 2 split the remaining width equally, and column 3 is a fixed 74 for the price and
			// the configuration tag. The fixed row heights keep every row the same height whatever
			// its tags show.
			detailsGrid.Behaviors.Add(new PressTouchBehavior());

			var editTap = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
			// The row's own binding context is the list item, so the command has to be looked up
			// on the first ancestor whose BindingContext is a ProductListViewModel.
			editTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("EditProductCommand",
				source: new RelativeBindingSource(RelativeBindingSourceMode.FindAncestorBindingContext, typeof(ProductListViewModel))));
			// The path "." passes the whole row item, not just its Product, to the command.
			editTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));
			detailsGrid.GestureRecognizers.Add(editTap);

			var nameLabel = new Label
			{
				FontSize = (double)FindTemplateResource("FontSizeMedium"),
				HorizontalOptions = LayoutOptions.Start,
				VerticalOptions = LayoutOptions.Center
			};
			nameLabel.SetBinding(Label.TextProperty, new Binding("Product.Name"));
			detailsGrid.Add(nameLabel, 1, 0);
			// The name spans columns 1 and 2, leaving column 3 free for the price.
			Grid.SetColumnSpan(nameLabel, 2);

			var priceLabel = new Label
			{
				FontSize = (double)FindTemplateResource("FontSizeMedium"),
				HorizontalOptions = LayoutOptions.End,
				VerticalOptions = LayoutOptions.Center
			};
			// The "c" format uses the current culture's currency symbol and decimals.
			priceLabel.SetBinding(Label.TextProperty, new Binding("Product.StandardUnitSellPrice", stringFormat: "{0:c}"));
			detailsGrid.Add(priceLabel, 3, 0);

			var categoryLabel = new Label
			{
				FontSize = (double)FindTemplateResource("FontSizeSmall"),
				HorizontalOptions = LayoutOptions.Start,
				LineBreakMode = LineBreakMode.TailTruncation,
				VerticalOptions = LayoutOptions.Center
			};
			categoryLabel.SetBinding(Label.TextProperty, new Binding("Product.FullProductSubCategoryName"));
			detailsGrid.Add(categoryLabel, 1, 1);
			Grid.SetColumnSpan(categoryLabel, 2);

			var configurationLabel = new Label
			{
				FontSize = (double)FindTemplateResource("FontSizeSmall"),
				HorizontalOptions = LayoutOptions.Center,
				LineBreakMode = LineBreakMode.TailTruncation,
				Text = "Décliné",
				VerticalOptions = LayoutOptions.Center
			};
			// The fixed text shows only while the product's IsConfigurationRequired is true.
			configurationLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding("Product.IsConfigurationRequired"));
			detailsGrid.Add(configurationLabel, 3, 1);

			// Sales status
			var salesStack = new HorizontalStackLayout { Spacing = 4 };

			var accountingLabel = new Label { FontSize = (double)FindTemplateResource("FontSizeSmall") };
			// Both bindings read the same path: one converter decides whether the label shows, and
			// another turns the code into the displayed text.
			accountingLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding("Product.AccountingAccountGroupCode",
				converter: (IValueConverter)FindTemplateResource("StringNullOrEmptyToBoolConverter")));
			accountingLabel.SetBinding(Label.TextProperty, new Binding("Product.AccountingAccountGroupCode",
				converter: (IValueConverter)FindTemplateResource("AccountingAccountGrougCodeToNameConverter")));
			accountingLabel.VerticalOptions = LayoutOptions.Center;
			salesStack.Children.Add(accountingLabel);

			var offSalesLabel = new Label { FontSize = (double)FindTemplateResource("FontSizeSmall") };
			offSalesLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding("Product.OffSales"));
			offSalesLabel.Text = "HORS CA";
			offSalesLabel.VerticalOptions = LayoutOptions.Center;
			salesStack.Children.Add(offSalesLabel);

			var inactiveLabel = new Label { FontSize = (double)FindTemplateResource("FontSizeSmall") };
			// The InverseBoolConverter makes this tag appear when IsActive is false.
			inactiveLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding("Product.IsActive",
				converter: (IValueConverter)FindTemplateResource("InverseBoolConverter")));
			inactiveLabel.Text = "PAS EN VENTE";
			inactiveLabel.VerticalOptions = LayoutOptions.Center;
			salesStack.Children.Add(inactiveLabel);

			var colorLabel = new Label();
			// The fixed "F", 15 wide, acts as a swatch: its background and text colours come from
			// the product's BackColor and ForeColor.
			colorLabel.SetBinding(VisualElement.BackgroundColorProperty, new Binding("Product.BackColor"));
			colorLabel.FontAttributes = FontAttributes.Bold;
			colorLabel.FontSize = (double)FindTemplateResource("FontSizeSmall");
			colorLabel.HorizontalTextAlignment = TextAlignment.Center;
			colorLabel.Text = "F";
			colorLabel.SetBinding(Label.TextColorProperty, new Binding("Product.ForeColor"));
			colorLabel.VerticalOptions = LayoutOptions.Center;
			colorLabel.WidthRequest = 15;
			salesStack.Children.Add(colorLabel);

			// The sales tags go in row 2, column 1, and the codes in row 2, column 2.
			detailsGrid.Add(salesStack, 1, 2);

			// Codes
			var codesStack = new HorizontalStackLayout { HorizontalOptions = LayoutOptions.Center };

			var internalCodeLabel = new Label
			{
				FontSize = (double)FindTemplateResource("FontSizeSmall"),
				LineBreakMode = LineBreakMode.TailTruncation,
				VerticalOptions = LayoutOptions.Center
			};
			internalCodeLabel.SetBinding(Label.TextProperty, new Binding("Product.InternalCode"));
			codesStack.Children.Add(internalCodeLabel);

			var barCodeLabel = new Label
			{
				FontSize = (double)FindTemplateResource("FontSizeSmall"),
				HorizontalOptions = LayoutOptions.Center
			};
			Grid.SetRow(barCodeLabel, 1);
			Grid.SetColumn(barCodeLabel, 2);
			barCodeLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding("Product.BarCode",
				converter: (IValueConverter)FindTemplateResource("StringNullOrEmptyToBoolConverter")));
			barCodeLabel.LineBreakMode = LineBreakMode.TailTruncation;
			// The style is applied after FontSize and HorizontalOptions are set, but local values
			// take precedence over style setters, so the style cannot override them.
			barCodeLabel.Style = (Style)FindTemplateResource("LabelAppStyle");
			// The stack has no spacing, so an internal code "A12" with a bar code "999" reads
			// "A12- 999".
			barCodeLabel.SetBinding(Label.TextProperty, new Binding("Product.BarCode", stringFormat: "- {0}"));
			barCodeLabel.VerticalOptions = LayoutOptions.Center;
			codesStack.Children.Add(barCodeLabel);

			detailsGrid.Add(codesStack, 2, 2);

			// Production attributes
			var attributesStack = new HorizontalStackLayout { HorizontalOptions = LayoutOptions.Start, Spacing = 4 };

			var levelLabel = new Label();
			// The level tag shows when ObjectToBoolConverter accepts AffectedLevel. Its text comes
			// from LevelToLevelNameConverter.
			levelLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding("Product.AffectedLevel",
				converter: (IValueConverter)FindTemplateResource("ObjectToBoolConverter")));
			levelLabel.Style = (Style)FindTemplateResource("LabelProductionAttributeStyle");
			levelLabel.SetBinding(Label.TextProperty, new Binding("Product.AffectedLevel",
				converter: (IValueConverter)FindTemplateResource("LevelToLevelNameConverter")));
			attributesStack.Children.Add(levelLabel);

			var printerLabel = new Label { Style = (Style)FindTemplateResource("LabelProductionAttributeStyle") };
			// This label has no visibility binding, so whatever PrinterNameConverter returns is
			// always shown.
			printerLabel.SetBinding(Label.TextProperty, new Binding("Product.PrintLocations",
				converter: (IValueConverter)FindTemplateResource("PrinterNameConverter")));
			attributesStack.Children.Add(printerLabel);

			// The background and text colours here are local values, so they take precedence over
			// any colours in LabelAttributeStyle.
			var readyLabel = new Label { BackgroundColor = Colors.LimeGreen };
			readyLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding("Product.IsSendStatusToReady"));
			readyLabel.Style = (Style)FindTemplateResource("LabelAttributeStyle");
			readyLabel.Text = "PRET";
			readyLabel.TextColor = Colors.White;
			readyLabel.VerticalOptions = LayoutOptions.Center;
			attributesStack.Children.Add(readyLabel);

			var voucherLabel = new Label { BackgroundColor = Colors.Silver };
			voucherLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding("Product.PrintProductVoucher"));
			voucherLabel.Style = (Style)FindTemplateResource("LabelAttributeStyle");
			// The "0" custom format rounds to a whole number. A numeric Duration of 2.6 shows
			// "Coup (3J)".
			voucherLabel.SetBinding(Label.TextProperty, new Binding("Product.Duration", stringFormat: "Coup ({0:0}J)"));
			voucherLabel.TextColor = Colors.Black;
			attributesStack.Children.Add(voucherLabel);

			// This tag and the next three share pink and show only while their own boolean flag is
			// true. Several can appear side by side.
			var sideDishLabel = new Label { BackgroundColor = Colors.Pink };
			sideDishLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding("Product.IsSideDishRequired"));
			sideDishLabel.Style = (Style)FindTemplateResource("LabelAttributeStyle");
			sideDishLabel.Text = "Supp";
			sideDishLabel.TextColor = Colors.Black;
			attributesStack.Children.Add(sideDishLabel);

			var setLabel = new Label { BackgroundColor = Colors.Pink };
			setLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding("Product.IsSetRequired"));
			setLabel.Style = (Style)FindTemplateResource("LabelAttributeStyle");
			setLabel.Text = "Form";
			setLabel.TextColor = Colors.Black;
			attributesStack.Children.Add(setLabel);

			var compositionLabel = new Label { BackgroundColor = Colors.Pink };
			compositionLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding("Product.IsCompositionRequired"));
			compositionLabel.Style = (Style)FindTemplateResource("LabelAttributeStyle");
			compositionLabel.Text = "Comp";
			compositionLabel.TextColor = Colors.Black;
			attributesStack.Children.Add(compositionLabel);

			var modifierLabel = new Label { BackgroundColor = Colors.Pink, HorizontalOptions = LayoutOptions.Center };
			modifierLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding("Product.IsModifierRequired"));
			modifierLabel.Style = (Style)FindTemplateResource("LabelAttributeStyle");
			modifierLabel.Text = "Opt";
			modifierLabel.TextColor = Colors.Black;
			attributesStack.Children.Add(modifierLabel);

			var balanceLabel = new Label { BackgroundColor = Colors.Yellow };
			balanceLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding("Product.IsReadBalanceRequired"));
			balanceLabel.Style = (Style)FindTemplateResource("LabelAttributeStyle");
			balanceLabel.Text = "Bal";
			balanceLabel.TextColor = Colors.Black;
			attributesStack.Children.Add(balanceLabel);

			// The bold weight and small font are local values, so they stay even though
			// LabelAttributeStyle is applied afterwards.
			var attachedLabel = new Label
			{
				BackgroundColor = Colors.Yellow,
				FontAttributes = FontAttributes.Bold,
				FontSize = (double)FindTemplateResource("FontSizeSmall"),
				HorizontalOptions = LayoutOptions.Center
			};
			attachedLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding("Product.IsAttachedProduct"));
			attachedLabel.Style = (Style)FindTemplateResource("LabelAttributeStyle");
			attachedLabel.Text = "At";
			attachedLabel.TextColor = Colors.Black;
			attachedLabel.VerticalOptions = LayoutOptions.Center;
			attributesStack.Children.Add(attachedLabel);

			detailsGrid.Add(attributesStack, 1, 3);

			// Details fill outer column 1 on the first row, beside the selection cell.
			itemGrid.Add(detailsGrid, 1, 0);

			// Separator
			var separator = new BoxView { Style = (Style)FindTemplateResource("BoxViewLineStyle") };
			itemGrid.Add(separator, 0, 1);
			// The separator spans both outer columns so the line runs under the check box too.
			Grid.SetColumnSpan(separator, 2);

			return itemGrid;
		});
	}

	/// <summary>
	/// The page's own dictionary is searched first, so a page resource with the same key takes
	/// precedence over the application's. It returns null when neither has the key. The callers'
	/// casts then give null for Style and IValueConverter, but unboxing null to double throws
	/// NullReferenceException.
	/// </summary>
	private object? FindTemplateResource(string key)
	{
		if (Resources.TryGetValue(key, out var value))
			return value;

		// Application.Current is checked because there is no application dictionary to search when
		// it is null.
		if (Application.Current != null && Application.Current.Resources.TryGetValue(key, out value))
			return value;

		return null;
	}
}
