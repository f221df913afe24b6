/*
 * Builds, in code, the data template for each choice card in the overlay: a rounded Border holding
 * a two-row Grid with the item's name and description. Palette colors bind one time to the
 * enclosing ChoiceOverlayViewModel, while the text, the enabled state and the tap parameter bind
 * to the choice item itself. Visual states change the stroke, thickness and scale when a card is
 * selected, and a tap sends the item to the view model's SelectedCommand. The converters come from
 * root's resources, so that dictionary must hold both keys before the template runs.
 */
using SelvoLio.Behaviors;
using SelvoLio.Converters;
using SelvoLio.ViewModels;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Shapes;
using Microsoft.Maui.Devices;

namespace SelvoLio.Views
{
	public partial class ChoiceOverlayView
	{
		private sealed partial class ChoiceTemplateFactory
		{
			internal object CreateChoiceItemTemplate()
			{
				// The factory lambda runs for every card created, so each card gets its own
				// Border, visual states and tap recognizer.
				return new DataTemplate(() =>
				{
					// Each card's BindingContext is the choice item, so palette and command
					// bindings look up to the nearest ancestor whose BindingContext is a
					// ChoiceOverlayViewModel (ancestor level 1).
					static Binding ViewModelBinding(string path, BindingMode mode, IValueConverter converter = null)
						=> new Binding(path, mode, converter, source: new RelativeBindingSource(RelativeBindingSourceMode.FindAncestorBindingContext, typeof(ChoiceOverlayViewModel), 1));

					var stringToBrushConverter = (StringToBrushConverter)root.Resources["StringToBrushConverter"];
					var inverseBoolConverter = (InverseBoolConverter)root.Resources["InverseBoolConverter"];

					var border = new Border
					{
						Padding = new Thickness(0d),
						Margin = new Thickness(6d),
						StrokeThickness = 1.5d,
						StrokeShape = new RoundRectangle { CornerRadius = new CornerRadius(12d) }
					};
					border.SetBinding(VisualElement.BackgroundColorProperty, ViewModelBinding("ColorPalette.Surface", BindingMode.OneTime));
					border.SetBinding(Border.StrokeProperty, ViewModelBinding("ColorPalette.Secondary", BindingMode.OneTime, stringToBrushConverter));
					// Inverted, so an item whose IsNull is true is still shown but its card is
					// disabled.
					border.SetBinding(VisualElement.IsEnabledProperty, new Binding("IsNull", converter: inverseBoolConverter));

					// These setters undo what Selected changes, so the stroke, thickness and scale
					// return to 1.5 and 1 after deselection.
					var normalState = new VisualState { Name = "Normal" };
					normalState.Setters.Add(new Setter { Property = Border.StrokeProperty, Value = ViewModelBinding("ColorPalette.Secondary", BindingMode.OneTime, stringToBrushConverter) });
					normalState.Setters.Add(new Setter { Property = Border.StrokeThicknessProperty, Value = 1.5d });
					normalState.Setters.Add(new Setter { Property = VisualElement.OpacityProperty, Value = 1d });
					normalState.Setters.Add(new Setter { Property = VisualElement.ScaleProperty, Value = 1d });

					var selectedState = new VisualState { Name = "Selected" };
					selectedState.Setters.Add(new Setter { Property = VisualElement.BackgroundColorProperty, Value = ViewModelBinding("ColorPalette.OnPrimary", BindingMode.OneTime) });
					selectedState.Setters.Add(new Setter { Property = Border.StrokeProperty, Value = ViewModelBinding("ColorPalette.Primary", BindingMode.OneTime, stringToBrushConverter) });
					selectedState.Setters.Add(new Setter { Property = Border.StrokeThicknessProperty, Value = 3d });
					// A selected card is drawn 5% larger, with its stroke doubled from 1.5 to 3.
					selectedState.Setters.Add(new Setter { Property = VisualElement.ScaleProperty, Value = 1.05d });

					var commonStates = new VisualStateGroup { Name = "CommonStates" };
					commonStates.States.Add(normalState);
					commonStates.States.Add(selectedState);
					VisualStateManager.GetVisualStateGroups(border).Add(commonStates);

					var grid = new Grid
					{
						Padding = new Thickness(16d, 14d),
						RowDefinitions = new RowDefinitionCollection(new RowDefinition(GridLength.Auto), new RowDefinition(GridLength.Auto)),
						RowSpacing = 4d
					};
					grid.Behaviors.Add(new PressTouchBehavior());

					var tapGestureRecognizer = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
					// Binding "." passes the whole choice item as the command parameter.
					tapGestureRecognizer.SetBinding(TapGestureRecognizer.CommandProperty, ViewModelBinding("SelectedCommand", BindingMode.Default));
					tapGestureRecognizer.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));
					grid.GestureRecognizers.Add(tapGestureRecognizer);

					// NoWrap keeps the name on one line. Phones use FontSizeNormal and other
					// idioms use FontSizeMedium; the size is read once when the card is built, and
					// the cast needs a double resource.
					var nameLabel = new Label
					{
						Padding = new Thickness(0d),
						FontAttributes = FontAttributes.Bold,
						FontSize = DeviceInfo.Current.Idiom == DeviceIdiom.Phone
							? (double)Application.Current.Resources["FontSizeNormal"]
							: (double)Application.Current.Resources["FontSizeMedium"],
						HorizontalOptions = LayoutOptions.Center,
						HorizontalTextAlignment = TextAlignment.Center,
						LineBreakMode = LineBreakMode.NoWrap
					};
					nameLabel.SetBinding(Label.TextProperty, new Binding("Name"));
					nameLabel.SetBinding(Label.TextColorProperty, ViewModelBinding("ColorPalette.OnSurface", BindingMode.OneTime));
					grid.Children.Add(nameLabel);

					var descriptionLabel = new Label
					{
						Padding = new Thickness(0d),
						FontSize = (double)Application.Current.Resources["FontSizeSmall"],
						HorizontalOptions = LayoutOptions.Center,
						LineBreakMode = LineBreakMode.WordWrap,
						Opacity = 0.65d
					};
					// Row 1 puts the description under the name, which stays in row 0 by default;
					// it wraps and is dimmed to 65% opacity.
					Grid.SetRow(descriptionLabel, 1);
					descriptionLabel.SetBinding(Label.TextProperty, new Binding("Description"));
					descriptionLabel.SetBinding(Label.TextColorProperty, ViewModelBinding("ColorPalette.OnSurface", BindingMode.OneTime));
					grid.Children.Add(descriptionLabel);

					border.Content = grid;
					return border;
				});
			}
		}
	}
}
