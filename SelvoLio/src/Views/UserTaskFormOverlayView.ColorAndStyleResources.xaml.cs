/*
 * Builds the colors and styles the overlay view uses as resources, each method returning a new
 * instance per call. ColorResources returns fixed colors and a Grid style with no outer or inner
 * gaps. StyleResources builds Border and Grid styles whose colors follow the app theme, reading
 * them from the Root view's Resources. Root must be set before any StyleResources method runs.
 */
using Microsoft.Extensions.Logging;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Shapes;
using Microsoft.Maui.Graphics;

namespace SelvoLio.Views
{
    public partial class UserTaskFormOverlayView : ContentView
    {

		private sealed partial class ColorResources
		{
			internal object CreateGrayC8 ()
			{
				// Equal red, green and blue channels give a neutral gray, and alpha 1 makes it
				// fully opaque; the other gray methods follow the same pattern.
				return new Color (0.78431374f, 0.78431374f, 0.78431374f, 1f);
			}


			internal object CreateGray6E ()
			{
				return new Color (0.43137255f, 0.43137255f, 0.43137255f, 1f);
			}


			internal object CreateGray14 ()
			{
				return new Color (0.078431375f, 0.078431375f, 0.078431375f, 1f);
			}


			internal object CreateBlack ()
			{
				return Colors.Black;
			}


			internal object CreateGrayE1 ()
			{
				return new Color (0.88235295f, 0.88235295f, 0.88235295f, 1f);
			}


			internal object CreateGray91 ()
			{
				return new Color (0.5686275f, 0.5686275f, 0.5686275f, 1f);
			}


			internal object CreateTranslucentBlack ()
			{
				// Alpha is about 0.25, so content behind stays visible but is darkened.
				return new Color (0f, 0f, 0f, 0.2509804f);
			}


			internal object CreateGrayF8 ()
			{
				return new Color (0.972549f, 0.972549f, 0.972549f, 1f);
			}


			internal Style CreateZeroSpacingGridStyle ()
			{
				var style = new Style (typeof (Grid));

				var marginSetter = new Setter {Property = View.MarginProperty, Value = new Thickness (0d)};
				style.Setters.Add(marginSetter);

				var paddingSetter = new Setter {Property = Microsoft.Maui.Controls.Layout.PaddingProperty, Value = new Thickness (0d)};
				style.Setters.Add(paddingSetter);

				// Zero spacing, with margin and padding also zero, places children only by their
				// row and column sizes, with no gaps between cells.
				var columnSpacingSetter = new Setter {Property = Grid.ColumnSpacingProperty, Value = 0d};
				style.Setters.Add(columnSpacingSetter);

				var rowSpacingSetter = new Setter {Property = Grid.RowSpacingProperty, Value = 0d};
				style.Setters.Add(rowSpacingSetter);
				return style;
			}
		}

		private sealed partial class StyleResources
		{
			public double FontSizeMedium;
			/// <summary>
			/// CreateBorderStyle and CreateGridStyle look up colors by key in this view's
			/// Resources. A missing key throws, and so does a value that is not a Color when it is
			/// cast.
			/// </summary>
			public UserTaskFormOverlayView Root;
			public double SecondaryDouble;
			public UserTaskFormOverlayView Owner;
			public global::Microsoft.Maui.Controls.Internals.INameScope Scope;
			public double TertiaryDouble;
			public StyleResources(){}


			internal object CreateBorderStyle ()
			{
				var style = new Style (typeof (Border));

				// Light and Dark read the same key, so the stroke color does not change with the
				// theme.
				var stroke = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension {Light = (Color)Root.Resources["Gray200"], Dark = (Color)Root.Resources["Gray200"]});
				var strokeSetter = new Setter {Property = Border.StrokeProperty, Value = stroke};
				style.Setters.Add(strokeSetter);

				// Each call makes a new RoundRectangle with radius 8 on every corner.
				var shape = new RoundRectangle();
				shape.SetValue (RoundRectangle.CornerRadiusProperty, new CornerRadius (8d));
				var shapeSetter = new Setter {Property = Border.StrokeShapeProperty, Value = shape};
				style.Setters.Add(shapeSetter);

				var marginSetter = new Setter {Property = View.MarginProperty, Value = new Thickness (0d)};
				style.Setters.Add(marginSetter);

				var thicknessSetter = new Setter {Property = Border.StrokeThicknessProperty, Value = 1d};
				style.Setters.Add(thicknessSetter);

				// White is used in light theme and Gray900 in dark theme.
				var background = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension {Light = (Color)Root.Resources["White"], Dark = (Color)Root.Resources["Gray900"]});
				var backgroundSetter = new Setter {Property = VisualElement.BackgroundColorProperty, Value = background};
				style.Setters.Add(backgroundSetter);
				return style;
			}

			internal object CreateGridStyle ()
			{
				var style = new Style (typeof (Grid));

				// Gray025 is used in light theme and Gray600 in dark theme. Unlike
				// CreateZeroSpacingGridStyle, this style leaves row and column spacing at their
				// defaults.
				var background = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension {Light = (Color)Root.Resources["Gray025"], Dark = (Color)Root.Resources["Gray600"]});
				var backgroundSetter = new Setter {Property = VisualElement.BackgroundColorProperty, Value = background};
				style.Setters.Add(backgroundSetter);

				var marginSetter = new Setter {Property = View.MarginProperty, Value = new Thickness (0d)};
				style.Setters.Add(marginSetter);

				var paddingSetter = new Setter {Property = Microsoft.Maui.Controls.Layout.PaddingProperty, Value = new Thickness (0d)};
				style.Setters.Add(paddingSetter);
				return style;
			}
		}
	}
}
