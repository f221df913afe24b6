/*
 * Builds one cash-line row in code: a swipe view whose right swipe item runs the remove-line
 * command, wrapping a five-column grid. The grid shows value, a step button, quantity, a second
 * step button and total. Commands bind to the CashCounterViewModel found up the binding-context
 * tree, while displayed values and command parameters come from the row's own binding context.
 * Styles and converters are looked up by key in __root.Resources, so those keys must be present
 * there.
 */
using SelvoLio.Converters;
using SelvoLio.ViewModels;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;

namespace SelvoLio.Views;

public partial class CashCounterView : global::Microsoft.Maui.Controls.ContentPage
{
	private sealed partial class CashLineTemplate
	{
		internal object CreateCashLine()
		{
			// Uses the first ancestor (level 1) whose BindingContext is a CashCounterViewModel, so
			// commands resolve on the page's view model instead of on the row item.
			static Binding ViewModelBinding(string path) =>
				new Binding(path, source: new RelativeBindingSource(RelativeBindingSourceMode.FindAncestorBindingContext, typeof(CashCounterViewModel), 1));

			var swipeView = new SwipeView();

			var deleteItem = new SwipeItem
			{
				BackgroundColor = Colors.Red,
				IconImageSource = new FontImageSource
				{
					FontFamily = "MaterialIcons",
					Glyph = "\uE872",
					Size = 28d,
					Color = Colors.White
				}
			};
			deleteItem.SetBinding(MenuItem.CommandProperty, ViewModelBinding("RemoveLineCommand"));
			// "." passes the row item itself, so the command knows which line to act on.
			deleteItem.SetBinding(MenuItem.CommandParameterProperty, new Binding("."));
			swipeView.RightItems = new SwipeItems { deleteItem };

			var grid = new Grid();
			// Background tracks the item's IsSelected through the converter.
			grid.SetBinding(VisualElement.BackgroundColorProperty,
				new Binding("IsSelected", converter: (BoolToSelectedBackgroundColorConverter)__root.Resources["BoolToSelectedBackgroundColorConverter"]));
			// After the fixed columns (40 + 44 + 40 = 124 units, or 112 on phones), the two star
			// columns split the remaining width 4:6 between value and total.
			grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(4d, GridUnitType.Star) });
			grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(40d, GridUnitType.Absolute) });
			grid.ColumnDefinitions.Add(new ColumnDefinition
			{
				Width = new OnIdiom<GridLength>
				{
					Default = new GridLength(44d, GridUnitType.Absolute),
					Phone = new GridLength(32d, GridUnitType.Absolute)
				}
			});
			grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(40d, GridUnitType.Absolute) });
			grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(6d, GridUnitType.Star) });

			// Tapping anywhere on the grid selects the item, passing the item as parameter.
			var tap = new TapGestureRecognizer();
			tap.SetBinding(TapGestureRecognizer.CommandProperty, ViewModelBinding("SelectCashItemCommand"));
			tap.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));
			grid.GestureRecognizers.Add(tap);

			// No Grid.SetColumn is called, so this label sits in column 0 by default.
			var valueLabel = new Label
			{
				Margin = new Thickness(0d, 0d, 10d, 0d),
				HorizontalOptions = LayoutOptions.End,
				Style = (Style)__root.Resources["LabelTitleStyle"]
			};
			valueLabel.SetBinding(Label.TextProperty, new Binding("Value", converter: (AmountConverter)__root.Resources["AmountConverter"]));
			grid.Children.Add(valueLabel);

			var removeButton = new Button();
			Grid.SetColumn(removeButton, 1);
			removeButton.SetBinding(Button.CommandProperty, ViewModelBinding("RemoveOneQuantityCommand"));
			removeButton.SetBinding(Button.CommandParameterProperty, new Binding("."));
			removeButton.Style = (Style)__root.Resources["CashStepButtonStyle"];
			removeButton.Text = "\uE15B";
			grid.Children.Add(removeButton);

			var quantityLabel = new Label
			{
				HorizontalTextAlignment = TextAlignment.Center,
				Style = (Style)__root.Resources["LabelTitleStyle"]
			};
			Grid.SetColumn(quantityLabel, 2);
			quantityLabel.SetBinding(Label.TextProperty, new Binding("Quantity"));
			grid.Children.Add(quantityLabel);

			var addButton = new Button();
			Grid.SetColumn(addButton, 3);
			addButton.SetBinding(Button.CommandProperty, ViewModelBinding("AddOneQuantityCommand"));
			addButton.SetBinding(Button.CommandParameterProperty, new Binding("."));
			addButton.Style = (Style)__root.Resources["CashStepButtonStyle"];
			addButton.Text = "\uE145";
			grid.Children.Add(addButton);

			var totalLabel = new Label
			{
				Margin = new Thickness(0d, 0d, 10d, 0d),
				HorizontalOptions = LayoutOptions.End,
				Style = (Style)__root.Resources["LabelTitleStyle"]
			};
			Grid.SetColumn(totalLabel, 4);
			totalLabel.SetBinding(Label.TextProperty, new Binding("Total", converter: (AmountConverter)__root.Resources["AmountConverter"]));
			grid.Children.Add(totalLabel);

			// The swipe view is the root returned to the caller, with the grid as its only
			// content.
			swipeView.Content = grid;
			return swipeView;
		}
	}
}
