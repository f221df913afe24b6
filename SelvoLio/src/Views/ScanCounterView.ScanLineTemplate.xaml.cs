/*
 * Builds in code the item template for scan lines: each row is a swipe view whose right-swipe
 * action deletes the line, over a grid showing the barcode and a minus, quantity, plus control.
 * Row buttons bind their commands to the ScanCounterViewModel found up the visual tree and pass
 * the row's own item as parameter. Styles and the converter are read from the page's Resources by
 * key, so those keys must resolve there.
 */
using SelvoLio.Converters;
using SelvoLio.Resources;
using SelvoLio.ViewModels;
using CommunityToolkit.Maui.Extensions;
using Microsoft.Maui.Layouts;
using Microsoft.Maui.Platform;

namespace SelvoLio.Views;

public partial class ScanCounterView : ContentPage
{

	private DataTemplate CreateScanLineTemplate()
	{
		// The factory runs once per realized row, so each row gets its own views and bindings.
		return new DataTemplate(CreateScanLineView);
	}

	private View CreateScanLineView()
	{
		var deleteItem = new SwipeItem
		{
			BackgroundColor = Colors.Red
		};
		// The row's BindingContext is the line item, so the command comes from the ancestor view
		// model while the parameter "." hands it that item.
		deleteItem.SetBinding(MenuItem.CommandProperty, new Binding("RemoveLineCommand", source: CreateViewModelSource()));
		deleteItem.SetBinding(MenuItem.CommandParameterProperty, new Binding("."));
		deleteItem.SetAppTheme<ImageSource>(MenuItem.IconImageSourceProperty,
			ImageSource.FromFile("delete_blanc.png"),
			ImageSource.FromFile("delete_blanc.png"));

		// The barcode column takes all width left after the fixed quantity column: 160 on phones,
		// 300 on other idioms.
		var grid = new Grid
		{
			Padding = new Thickness(6),
			ColumnDefinitions =
			{
				new ColumnDefinition { Width = new GridLength(6, GridUnitType.Star) },
				new ColumnDefinition
				{
					Width = DeviceInfo.Idiom == DeviceIdiom.Phone
						? new GridLength(160, GridUnitType.Absolute)
						: new GridLength(300, GridUnitType.Absolute)
				}
			}
		};
		// Row background follows the item's IsSelected through the converter.
		grid.SetBinding(VisualElement.BackgroundColorProperty,
			new Binding("IsSelected", converter: (IValueConverter)Resources["BoolToSelectedBackgroundColorConverter"]));

		var barCodeLabel = new Label
		{
			HorizontalOptions = LayoutOptions.Center,
			Style = (Style)Resources["LabelScanCounterStyle"]
		};
		Grid.SetColumn(barCodeLabel, 0);
		barCodeLabel.SetBinding(Label.TextProperty, new Binding("BarCode"));
		grid.Children.Add(barCodeLabel);

		var quantityLayout = new HorizontalStackLayout
		{
			Margin = new Thickness(10, 0, 10, 0),
			HorizontalOptions = LayoutOptions.Center
		};
		Grid.SetColumn(quantityLayout, 1);

		// Added in order, so the minus button sits left of the quantity and the plus button right.
		quantityLayout.Children.Add(CreateQuantityButton("RemoveOneQuantityCommand", "moins_noir.png", "moins_blanc.png"));

		var quantityLabel = new Label
		{
			Style = (Style)Resources["LabelScanCounterStyle"]
		};
		quantityLabel.SetBinding(Label.TextProperty, new Binding("Quantity"));
		quantityLayout.Children.Add(quantityLabel);

		quantityLayout.Children.Add(CreateQuantityButton("AddOneQuantityCommand", "plus_noir.png", "plus_blanc.png"));

		grid.Children.Add(quantityLayout);

		return new SwipeView
		{
			RightItems = new SwipeItems { deleteItem },
			Content = grid
		};
	}

	/// <summary>
	/// lightImage shows under the light theme and darkImage under the dark one.
	/// </summary>
	private Button CreateQuantityButton(string commandPath, string lightImage, string darkImage)
	{
		var button = new Button
		{
			Padding = new Thickness(8),
			BackgroundColor = Colors.Transparent
		};
		button.SetBinding(Button.CommandProperty, new Binding(commandPath, source: CreateViewModelSource()));
		button.SetBinding(Button.CommandParameterProperty, new Binding("."));
		button.SetAppTheme<ImageSource>(Button.ImageSourceProperty,
			ImageSource.FromFile(lightImage),
			ImageSource.FromFile(darkImage));
		button.Style = (Style)Resources["ScanCounterButtonStyle"];
		button.WidthRequest = 40;
		return button;
	}

	private static RelativeBindingSource CreateViewModelSource()
	{
		// Level 1 selects the nearest ancestor whose BindingContext is a ScanCounterViewModel.
		return new RelativeBindingSource(RelativeBindingSourceMode.FindAncestorBindingContext, typeof(ScanCounterViewModel), 1);
	}
}
