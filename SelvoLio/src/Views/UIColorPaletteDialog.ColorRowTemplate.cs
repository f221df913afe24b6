/*
 * Builds, in code, the controls for one bound setting: a 280-wide vertical stack holding a header
 * (bold name plus a bulleted description) and a three-column grid with a colour swatch, an
 * editable colour value and a pick button. Most bindings have no Source, so they resolve against
 * the binding context the stack inherits. The button instead reaches up to the nearest ancestor
 * whose binding context is a UIColorPaletteDialogModel, for both its command and its visibility.
 */
namespace SelvoLio.Views;

using global::Microsoft.Maui;
using global::Microsoft.Maui.Controls;
using global::Microsoft.Maui.Controls.Shapes;
using global::Microsoft.Maui.Controls.Xaml;
using global::Microsoft.Maui.Graphics;
using global::SelvoLio.ViewModels;

public partial class UIColorPaletteDialog
{
	private sealed partial class bqx
	{
		/// <summary>
		/// Creates a fresh tree on every call, so no control is shared between bound items.
		/// </summary>
		internal object aekq()
		{
			var root = new VerticalStackLayout
			{
				WidthRequest = 280,
				Spacing = 8,
				Margin = new Thickness(0, 0, 0, 15)
			};
			// Grow 1 lets the stack stretch beyond its 280 width request when its parent is a
			// FlexLayout; outside one, the attached value has no effect.
			FlexLayout.SetGrow(root, 1f);

			// Header: setting name and description
			var header = new HorizontalStackLayout { Spacing = 5 };

			var nameLabel = new Label
			{
				FontAttributes = FontAttributes.Bold,
				FontSize = double1,
				VerticalOptions = LayoutOptions.Center
			};
			nameLabel.SetBinding(Label.TextProperty, UIColorPaletteDialog.fxd(new BindingExtension { Path = "Label" }));
			header.Children.Add(nameLabel);

			var descriptionLabel = new Label
			{
				FontSize = double2,
				VerticalOptions = LayoutOptions.Center
			};
			descriptionLabel.SetBinding(Label.TextProperty, UIColorPaletteDialog.fxe(new BindingExtension { Path = "Description", StringFormat = "• {0}" }));
			// Uses Gray600 under the light theme and Gray400 under the dark one; the cast requires
			// each resource to hold a Color.
			descriptionLabel.SetAppThemeColor(Label.TextColorProperty, (Color)__root.Resources["Gray600"], (Color)__root.Resources["Gray400"]);
			header.Children.Add(descriptionLabel);

			root.Children.Add(header);

			// Swatch, value and picker button
			var grid = new Grid
			{
				ColumnDefinitions = new ColumnDefinitionCollection(
					new ColumnDefinition(new GridLength(44, GridUnitType.Absolute)),
					new ColumnDefinition(GridLength.Star),
					new ColumnDefinition(GridLength.Auto)),
				ColumnSpacing = 10
			};

			var swatchFrame = new Border
			{
				WidthRequest = 44,
				HeightRequest = 44,
				StrokeThickness = 1,
				VerticalOptions = LayoutOptions.Center,
				StrokeShape = new RoundRectangle { CornerRadius = new CornerRadius(6) }
			};
			swatchFrame.SetAppThemeColor(Border.StrokeProperty, (Color)__root.Resources["Gray300"], (Color)__root.Resources["Gray600"]);

			// The backdrop sits behind the swatch, so a translucent Color is seen over
			// BackdropColor rather than over the page.
			var backdrop = new Border();
			backdrop.SetBinding(VisualElement.BackgroundColorProperty, UIColorPaletteDialog.fxf(new BindingExtension { Path = "BackdropColor" }));

			var swatch = new BoxView();
			swatch.SetBinding(BoxView.ColorProperty, UIColorPaletteDialog.fxg(new BindingExtension { Path = "Color" }));

			backdrop.Content = swatch;
			swatchFrame.Content = backdrop;
			grid.Children.Add(swatchFrame);

			var colorEntry = new Entry
			{
				FontSize = double1,
				VerticalOptions = LayoutOptions.Center
			};
			Grid.SetColumn(colorEntry, 1);
			// Entry.Text binds two-way by default and shares the Color path with the swatch, so
			// accepted edits here change what the swatch shows.
			colorEntry.SetBinding(Entry.TextProperty, UIColorPaletteDialog.fxh(new BindingExtension { Path = "Color" }));
			grid.Children.Add(colorEntry);

			var chooseButton = new Button
			{
				Text = "Choisir",
				WidthRequest = 100,
				VerticalOptions = LayoutOptions.Center
			};
			Grid.SetColumn(chooseButton, 2);
			// Ancestor level 1 selects the nearest ancestor whose binding context is the dialog
			// model, passing over the item's own context; PropertyName goes along as the parameter
			// to identify this setting.
			chooseButton.SetBinding(Button.CommandProperty, UIColorPaletteDialog.fxi(new BindingExtension
			{
				Source = new RelativeBindingSource(RelativeBindingSourceMode.FindAncestorBindingContext, typeof(UIColorPaletteDialogModel), 1),
				Path = "SelectColorCommand"
			}));
			chooseButton.SetBinding(Button.CommandParameterProperty, UIColorPaletteDialog.fxj(new BindingExtension { Path = "PropertyName" }));
			// Visibility follows AllowManualColorEdit on that same model, so one flag shows or
			// hides the button on every row together.
			chooseButton.SetBinding(VisualElement.IsVisibleProperty, new Binding(
				"AllowManualColorEdit",
				source: new RelativeBindingSource(RelativeBindingSourceMode.FindAncestorBindingContext, typeof(UIColorPaletteDialogModel), 1)));
			grid.Children.Add(chooseButton);

			root.Children.Add(grid);
			return root;
		}
	}
}
