/*
 * Builds one tappable tile in code: a rounded border around a two-row grid, with an image above a
 * wrapping name label. The image and label bind to the tile's own binding context, while a tap
 * runs a command found on an ancestor LaunchViewModel.
 */
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Shapes;
namespace SelvoLio.Views;
public partial class LaunchView : ContentPage{
	private Border CreateAppTile(double fontSizeMedium){
		var border=new Border{
			Margin=new Thickness(10.0),
			Padding=new Thickness(0.0),
			HeightRequest=140.0,
			Stroke=Brush.Transparent,
			WidthRequest=new OnIdiom<double>{Phone=140.0,Default=160.0},
			StrokeShape=new RoundRectangle{CornerRadius=new CornerRadius(10.0)}
		};
		var grid=new Grid{
			Margin=new Thickness(0.0),
			Padding=new Thickness(0.0),
			RowDefinitions={
				new RowDefinition(GridLength.Star),
				new RowDefinition(new GridLength(new OnIdiom<double>{Phone=56.0,Default=64.0}))
			}
		};
		grid.Behaviors.Add(new global::SelvoLio.Behaviors.PressTouchBehavior());
		var tapGestureRecognizer=new TapGestureRecognizer();
		// Ancestor level 1 takes the nearest ancestor whose binding context is a LaunchViewModel,
		// so the command comes from that model rather than the tile's item.
		tapGestureRecognizer.SetBinding(TapGestureRecognizer.CommandProperty,new Binding("GotoAppCommand",source:new RelativeBindingSource(RelativeBindingSourceMode.FindAncestorBindingContext,typeof(global::SelvoLio.ViewModels.LaunchViewModel),1)));
		// "." passes the tile's whole binding context as the command parameter.
		tapGestureRecognizer.SetBinding(TapGestureRecognizer.CommandParameterProperty,new Binding("."));
		tapGestureRecognizer.NumberOfTapsRequired=1;
		grid.GestureRecognizers.Add(tapGestureRecognizer);
		var image=new Image{
			Margin=new Thickness(0.0),
			HeightRequest=60.0,
			WidthRequest=60.0
		};
		Grid.SetRow(image,0);
		// The converter must already be in this page's Resources under this key, or the lookup
		// throws.
		var stringToImageSourceConverter=(global::SelvoLio.Converters.StringToImageSourceConverter)Resources["StringToImageSourceConverter"];
		image.SetBinding(Image.SourceProperty,new Binding("Image",converter:stringToImageSourceConverter));
		grid.Children.Add(image);
		var label=new Label{
			Margin=new Thickness(0.0),
			Padding=new Thickness(0.0),
			FontSize=fontSizeMedium,
			HorizontalOptions=LayoutOptions.Center,
			HorizontalTextAlignment=TextAlignment.Center,
			LineBreakMode=LineBreakMode.WordWrap
		};
		Grid.SetRow(label,1);
		label.SetBinding(Label.TextProperty,new Binding("Name"));
		grid.Children.Add(label);
		border.Content=grid;
		return border;
	}
}
