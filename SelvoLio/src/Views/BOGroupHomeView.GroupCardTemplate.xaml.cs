/*
 * Builds the visual tree for one group card in code: a rounded, bordered card holding a three-row
 * grid with the group name, a store count and a nested list of stores. The name, count and list
 * bind to the card's own item, while the tap command is looked up on the nearest ancestor whose
 * binding context is a BOGroupHomeViewModel. Controls are all created first, then configured and
 * nested from the inside out, and the outer grid is returned. The Gray400 and LabelBorderStyle
 * keys are read from __root.Resources, so both must be present there.
 */
namespace SelvoLio.Views;

public partial class BOGroupHomeView
{
	private sealed partial class bkq
	{
		internal object whx()
		{
			global::Microsoft.Maui.Controls.Shapes.RoundRectangle cardShape = new global::Microsoft.Maui.Controls.Shapes.RoundRectangle();
			global::SelvoLio.Behaviors.PressTouchBehavior pressBehavior = new global::SelvoLio.Behaviors.PressTouchBehavior();
			// Ancestor level 1 selects the first ancestor up the tree whose binding context is a
			// BOGroupHomeViewModel, so the command comes from the page's view model and not from
			// the group item.
			global::Microsoft.Maui.Controls.RelativeBindingSource commandSource = new global::Microsoft.Maui.Controls.RelativeBindingSource(global::Microsoft.Maui.Controls.RelativeBindingSourceMode.FindAncestorBindingContext, typeof(global::SelvoLio.ViewModels.BOGroupHomeViewModel), 1);
			global::Microsoft.Maui.Controls.Xaml.BindingExtension commandBinding = new global::Microsoft.Maui.Controls.Xaml.BindingExtension();
			global::Microsoft.Maui.Controls.Xaml.BindingExtension commandParameterBinding = new global::Microsoft.Maui.Controls.Xaml.BindingExtension();
			global::Microsoft.Maui.Controls.TapGestureRecognizer tapGesture = new global::Microsoft.Maui.Controls.TapGestureRecognizer();
			global::Microsoft.Maui.Controls.Shapes.RoundRectangle labelShape = new global::Microsoft.Maui.Controls.Shapes.RoundRectangle();
			global::Microsoft.Maui.Controls.Xaml.BindingExtension groupNameBinding = new global::Microsoft.Maui.Controls.Xaml.BindingExtension();
			global::Microsoft.Maui.Controls.Label groupNameLabel = new global::Microsoft.Maui.Controls.Label();
			global::Microsoft.Maui.Controls.Border groupNameBorder = new global::Microsoft.Maui.Controls.Border();
			global::Microsoft.Maui.Controls.Label storeCountLabel = new global::Microsoft.Maui.Controls.Label();
			// The first call stores why in whi, and later cards reuse that cached delegate for
			// their store-row template.
			global::Microsoft.Maui.Controls.DataTemplate storeTemplate = new global::Microsoft.Maui.Controls.DataTemplate(whi ?? (whi = why));
			global::Microsoft.Maui.Controls.CollectionView storeList = new global::Microsoft.Maui.Controls.CollectionView();
			global::Microsoft.Maui.Controls.Grid cardGrid = new global::Microsoft.Maui.Controls.Grid();
			global::Microsoft.Maui.Controls.Border cardBorder = new global::Microsoft.Maui.Controls.Border();
			global::Microsoft.Maui.Controls.Grid rootGrid = new global::Microsoft.Maui.Controls.Grid();

			// A 10-unit margin around a 348-unit-wide border makes each card take 368 units
			// horizontally.
			cardBorder.Margin = new global::Microsoft.Maui.Thickness(10.0);
			cardBorder.Padding = new global::Microsoft.Maui.Thickness(10.0);
			cardBorder.Stroke = (global::Microsoft.Maui.Graphics.Color)__root.Resources["Gray400"];
			cardBorder.WidthRequest = 348.0;
			cardShape.CornerRadius = new global::Microsoft.Maui.CornerRadius(10.0);
			cardBorder.StrokeShape = cardShape;

			cardGrid.Margin = new global::Microsoft.Maui.Thickness(0.0);
			cardGrid.Padding = new global::Microsoft.Maui.Thickness(0.0);
			// Rows are 40 for the name, 20 for the count, and the star row gives all remaining
			// height to the store list.
			cardGrid.RowDefinitions = new global::Microsoft.Maui.Controls.RowDefinitionCollection(new global::Microsoft.Maui.Controls.RowDefinition(new global::Microsoft.Maui.GridLength(40.0, global::Microsoft.Maui.GridUnitType.Absolute)), new global::Microsoft.Maui.Controls.RowDefinition(new global::Microsoft.Maui.GridLength(20.0, global::Microsoft.Maui.GridUnitType.Absolute)), new global::Microsoft.Maui.Controls.RowDefinition(global::Microsoft.Maui.GridLength.Star));
			// The press behaviour and the tap gesture are both attached to the grid, so a touch on
			// any of the three rows reaches them.
			cardGrid.Behaviors.Add(pressBehavior);

			commandBinding.Source = commandSource;
			// This path is resolved against the ancestor view model found by commandSource.
			commandBinding.Path = "GotoUserStoreGroupCommand";
			tapGesture.SetBinding(global::Microsoft.Maui.Controls.TapGestureRecognizer.CommandProperty, BOGroupHomeView.eqv(commandBinding));
			// No Path is set on commandParameterBinding before it is passed to eqw.
			tapGesture.SetBinding(global::Microsoft.Maui.Controls.TapGestureRecognizer.CommandParameterProperty, BOGroupHomeView.eqw(commandParameterBinding));
			tapGesture.NumberOfTapsRequired = 1;
			cardGrid.GestureRecognizers.Add(tapGesture);

			groupNameBorder.Style = (global::Microsoft.Maui.Controls.Style)__root.Resources["LabelBorderStyle"];
			labelShape.CornerRadius = new global::Microsoft.Maui.CornerRadius(5.0);
			groupNameBorder.StrokeShape = labelShape;

			// This row setting applies to the label's own parent, the border. The border is added
			// to cardGrid without a row, so it sits in row 0, the 40-unit row.
			groupNameLabel.SetValue(global::Microsoft.Maui.Controls.Grid.RowProperty, 0);
			groupNameLabel.Margin = new global::Microsoft.Maui.Thickness(0.0);
			groupNameLabel.Padding = new global::Microsoft.Maui.Thickness(0.0);
			groupNameLabel.FontSize = double0;
			groupNameLabel.HorizontalOptions = global::Microsoft.Maui.Controls.LayoutOptions.Center;
			groupNameLabel.HorizontalTextAlignment = global::Microsoft.Maui.TextAlignment.Center;
			// Middle truncation keeps both the start and the end of a long group name visible.
			groupNameLabel.LineBreakMode = global::Microsoft.Maui.LineBreakMode.MiddleTruncation;
			groupNameBinding.Path = "GroupName";
			groupNameLabel.SetBinding(global::Microsoft.Maui.Controls.Label.TextProperty, BOGroupHomeView.eqx(groupNameBinding));
			groupNameLabel.VerticalOptions = global::Microsoft.Maui.Controls.LayoutOptions.Center;
			groupNameBorder.Content = groupNameLabel;
			cardGrid.Children.Add(groupNameBorder);

			storeCountLabel.SetValue(global::Microsoft.Maui.Controls.Grid.RowProperty, 1);
			storeCountLabel.Margin = new global::Microsoft.Maui.Thickness(0.0, 0.0, 0.0, 0.0);
			storeCountLabel.Padding = new global::Microsoft.Maui.Thickness(0.0);
			storeCountLabel.FontSize = double1;
			storeCountLabel.HorizontalOptions = global::Microsoft.Maui.Controls.LayoutOptions.Center;
			storeCountLabel.HorizontalTextAlignment = global::Microsoft.Maui.TextAlignment.Center;
			storeCountLabel.LineBreakMode = global::Microsoft.Maui.LineBreakMode.MiddleTruncation;
			// The format wraps the collection's count. For example, three stores in UserStores
			// show as "3 établissement(s)".
			storeCountLabel.SetBinding(global::Microsoft.Maui.Controls.Label.TextProperty, new global::Microsoft.Maui.Controls.Binding("UserStores.Count", stringFormat: "{0} établissement(s)"));
			storeCountLabel.VerticalOptions = global::Microsoft.Maui.Controls.LayoutOptions.Center;
			cardGrid.Children.Add(storeCountLabel);

			storeList.SetValue(global::Microsoft.Maui.Controls.Grid.RowProperty, 2);
			storeList.Margin = new global::Microsoft.Maui.Thickness(0.0, 10.0, 0.0, 0.0);
			// The nested list binds to the same UserStores collection whose count row 1 shows.
			storeList.SetBinding(global::Microsoft.Maui.Controls.ItemsView.ItemsSourceProperty, new global::Microsoft.Maui.Controls.Binding("UserStores"));
			// The list's height is kept between 140 and 600 units. More stores than fit in 600
			// units must be scrolled inside the card.
			storeList.MaximumHeightRequest = 600.0;
			storeList.MinimumHeightRequest = 140.0;
			storeList.ItemTemplate = storeTemplate;
			cardGrid.Children.Add(storeList);

			cardBorder.Content = cardGrid;
			rootGrid.Children.Add(cardBorder);
			// The card border is wrapped in an extra grid, and that outer grid is the single root
			// object this template produces.
			return rootGrid;
		}
	}
}
