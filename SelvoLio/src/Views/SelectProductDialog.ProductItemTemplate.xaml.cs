/*
 * Builds in code the visual tree for one product row in the selection dialog. A tap anywhere on
 * the row runs the dialog model's select command with the row's item. The tick box on the left is
 * two-way bound to the item's IsSelected, and any change to it triggers a recount on the page's
 * view model. A one-unit divider is drawn under each row.
 */
namespace SelvoLio.Views;

using SelvoLio.Behaviors;
using SelvoLio.Controls;
using SelvoLio.ViewModels;
using global::Microsoft.Maui;
using global::Microsoft.Maui.Controls;

public partial class SelectProductDialog : ContentPage
{
	/// <summary>
	/// Each call creates a new, unshared tree; only the checkbox handler is common to all rows.
	/// </summary>
	private object LoadProductItemTemplate()
	{
		PressTouchBehavior pressTouchBehavior = new PressTouchBehavior();

		TapGestureRecognizer tapGestureRecognizer = new TapGestureRecognizer();
		// The row's own BindingContext is the list item, so the command is found on the nearest
		// ancestor whose context is a SelectProductDialogModel.
		tapGestureRecognizer.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("SelectProductCommand",
			source: new RelativeBindingSource(RelativeBindingSourceMode.FindAncestorBindingContext, typeof(SelectProductDialogModel))));
		// The "." path passes the row's whole item as the command parameter.
		tapGestureRecognizer.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));
		tapGestureRecognizer.SetValue(TapGestureRecognizer.NumberOfTapsRequiredProperty, 1);

		Grid grid3 = new Grid();
		// The Auto column takes its width from the 40-wide checkbox holder; the star column gets
		// the rest.
		grid3.SetValue(Grid.ColumnDefinitionsProperty, new ColumnDefinitionCollection(new ColumnDefinition[2]
		{
			new ColumnDefinition(GridLength.Auto),
			new ColumnDefinition(GridLength.Star)
		}));
		// The second row is one unit tall and holds only the divider.
		grid3.SetValue(Grid.RowDefinitionsProperty, new RowDefinitionCollection(new RowDefinition[2]
		{
			new RowDefinition(GridLength.Star),
			new RowDefinition(new GridLength(1.0))
		}));
		grid3.Behaviors.Add(pressTouchBehavior);
		grid3.GestureRecognizers.Add(tapGestureRecognizer);

		Grid grid = new Grid();
		grid.SetValue(Grid.ColumnProperty, 0);
		grid.SetValue(VisualElement.IsVisibleProperty, true);
		grid.SetValue(VisualElement.WidthRequestProperty, 40.0);

		CheckBox checkBox = new CheckBox();
		checkBox.CheckedChanged += CheckBox_CheckedChanged;
		checkBox.SetValue(View.HorizontalOptionsProperty, LayoutOptions.Center);
		checkBox.SetBinding(CheckBox.IsCheckedProperty, new Binding("IsSelected", BindingMode.TwoWay));
		grid.Children.Add(checkBox);
		grid3.Children.Add(grid);

		Grid grid2 = new Grid();
		grid2.SetValue(Grid.ColumnProperty, 1);
		grid2.SetValue(View.MarginProperty, new Thickness(6.0, 0.0));

		ProductLineView productLineViewPhone = new ProductLineView();
		productLineViewPhone.SetBinding(BindableObject.BindingContextProperty, new Binding("Product"));
		grid2.Children.Add(productLineViewPhone);
		grid3.Children.Add(grid2);

		BoxView boxView = new BoxView();
		boxView.SetValue(Grid.RowProperty, 1);
		boxView.SetValue(Grid.ColumnSpanProperty, 2);
		// The page's own resources take priority; if the key is absent there, the application's
		// resources are used, or null when there is no current application.
		object boxViewLineStyle = Resources.TryGetValue("BoxViewLineStyle", out object pageStyle)
			? pageStyle
			: Application.Current?.Resources["BoxViewLineStyle"];
		boxView.SetValue(VisualElement.StyleProperty, boxViewLineStyle);
		grid3.Children.Add(boxView);

		return grid3;
	}

	/// <summary>
	/// A tick changed on a row: the selection count is recomputed from the view model.
	/// </summary>
	private void CheckBox_CheckedChanged(object sender, CheckedChangedEventArgs e)
	{
		((ProductListViewModel)BindingContext).RefreshSelectedCount();
	}
}
