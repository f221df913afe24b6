/*
 * Builds one list row for the phone layout: a grid showing an item's code, name, description and
 * an image derived from its code, plus an edit button and a separator line. Both a tap on the row
 * and the edit button run EditBlobDataCommand on the nearest ancestor BlobDataListMinViewModel,
 * passing the row's own item.
 */
using SelvoLio.Behaviors;
using SelvoLio.ViewModels;
using CommunityToolkit.Maui.Markup;

namespace SelvoLio.Views;

public partial class BlobDataListMinView : ContentPage
{
	/// <summary>
	/// Each call builds a new grid, and styles and the converter are looked up at that moment.
	/// </summary>
	object LoadDataTemplate() {
		// Fixed columns take 40, 80 and 40 plus three 10-unit gaps, so the star column gets the
		// rest: on a 400-wide row that is 400 − 190 = 210.
		return new Grid {
			Padding = new Thickness(0, 0),
			ColumnDefinitions = {
				new ColumnDefinition { Width = new GridLength(40) },
				new ColumnDefinition { Width = GridLength.Star },
				new ColumnDefinition { Width = new GridLength(80) },
				new ColumnDefinition { Width = new GridLength(40) },
			},
			ColumnSpacing = 10,
			HeightRequest = 160,
			RowDefinitions = {
				new RowDefinition { Height = new GridLength(40) },
				new RowDefinition { Height = new GridLength(110) },
				new RowDefinition { Height = new GridLength(1) },
			},
			Behaviors = { new PressTouchBehavior() },
			GestureRecognizers = {
				new TapGestureRecognizer {
					// The "." binding makes the row's item itself the command parameter.
					NumberOfTapsRequired = 1
				}
				.Bind(TapGestureRecognizer.CommandProperty, "EditBlobDataCommand", source: new RelativeBindingSource(RelativeBindingSourceMode.FindAncestorBindingContext, typeof(BlobDataListMinViewModel)))
				.Bind(TapGestureRecognizer.CommandParameterProperty, ".")
			},
			Children = {
				new Button {
					// Spans the first two rows and shows only while the view model's IsEditionMode
					// is true.
					HeightRequest = 40,
					Style = (Style)FindResource("TransparentButton"),
					WidthRequest = 40,
				}
				.RowSpan(2)
				.Column(0)
				.Bind(Button.CommandProperty, "EditBlobDataCommand", source: new RelativeBindingSource(RelativeBindingSourceMode.FindAncestorBindingContext, typeof(BlobDataListMinViewModel)))
				.Bind(Button.CommandParameterProperty, ".")
				.AppThemeBinding(Button.ImageSourceProperty, (ImageSource)"editer_noir.png", (ImageSource)"editer_blanc.png")
				.Bind(VisualElement.IsVisibleProperty, "IsEditionMode", source: new RelativeBindingSource(RelativeBindingSourceMode.FindAncestorBindingContext, typeof(BlobDataListMinViewModel))),
				new Label {
					LineBreakMode = LineBreakMode.TailTruncation,
					VerticalOptions = LayoutOptions.Center
				}
				.Row(0)
				.Column(1)
				.Bind(Label.TextProperty, "Code"),
				new Label {
					LineBreakMode = LineBreakMode.TailTruncation,
					VerticalOptions = LayoutOptions.Center
				}
				.Row(0)
				.Column(2)
				.Bind(Label.TextProperty, "Name"),
				new Image {
					Aspect = Aspect.AspectFit,
					HeightRequest = 60,
					HorizontalOptions = LayoutOptions.Center,
					VerticalOptions = LayoutOptions.Center,
					WidthRequest = 60
				}
				.Row(1)
				.Column(2)
				.Bind(Image.SourceProperty, "Code", converter: (IValueConverter)FindResource("ProductImageToImageSourceConverter")),
				new Label {
					VerticalOptions = LayoutOptions.Center
				}
				.Row(1)
				.Column(1)
				.Bind(Label.TextProperty, "Description"),
				new BoxView {
					Style = (Style)FindResource("BoxViewLineStyle"),
				}
				.Row(2)
				.ColumnSpan(4)
			}
		};
	}

	/// <summary>
	/// Page resources take precedence over application resources for the same key.
	/// </summary>
	object FindResource(string key) {
		if (Resources.TryGetValue(key, out var value))
			return value;
		// When no application exists, value keeps the default set by the failed page lookup.
		Application.Current?.Resources.TryGetValue(key, out value);
		// Null when neither dictionary holds the key.
		return value;
	}
}
