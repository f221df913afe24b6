/*
 * Builds this page's styles in code once the XAML has loaded: implicit styles for every Grid and
 * Label, plus two keyed Grid styles. Colours, font sizes and the base header style are read from
 * the page's resources, so InitializeComponent must run first.
 */
namespace SelvoLio.Views;

public partial class BOGroupHomeView : ContentPage
{
	public BOGroupHomeView()
	{
		// Must come first: the indexer lookups below throw KeyNotFoundException if a key such as
		// Gray050 or HeaderGridStyle is not reachable from Resources yet.
		InitializeComponent();
		// Keyless Add registers an implicit style, applied to every Grid without an explicit
		// Style; a second implicit Grid style would throw on the duplicate key.
		Resources.Add(new Style(typeof(Grid))
		{
			Setters =
			{
				new Setter { Property = BackgroundColorProperty, Value = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension { Light = (Color)Resources["Gray050"], Dark = (Color)Resources["Gray750"] }) },
				new Setter { Property = View.MarginProperty, Value = new Thickness(0) },
				new Setter { Property = Microsoft.Maui.Controls.Layout.PaddingProperty, Value = new Thickness(0) }
			}
		});

		// Each Label lands in row 0, column 1 unless it sets its own. The OnIdiom cast picks the
		// size once, at construction.
		Resources.Add(new Style(typeof(Label))
		{
			Setters =
			{
				new Setter { Property = Label.FontFamilyProperty, Value = "OpenSansRegular" },
				new Setter { Property = Grid.RowProperty, Value = 0 },
				new Setter { Property = Grid.ColumnProperty, Value = 1 },

				new Setter { Property = Label.FontAttributesProperty, Value = FontAttributes.Bold },
				new Setter { Property = Label.VerticalTextAlignmentProperty, Value = TextAlignment.Center },
				new Setter { Property = Label.FontSizeProperty, Value = (double)new OnIdiom<double> { Default = (double)Resources["FontSizeMedium"], Phone = (double)Resources["FontSizeNormal"] } }
			}
		});

		Resources.Add("ContentGridStyle", new Style(typeof(Grid))
		{
			Setters =
			{
				new Setter { Property = BackgroundColorProperty, Value = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension { Light = (Color)Resources["Gray025"], Dark = (Color)Resources["Gray600"] }) },
				new Setter { Property = View.MarginProperty, Value = new Thickness(0) },
				new Setter { Property = Microsoft.Maui.Controls.Layout.PaddingProperty, Value = new Thickness(0) }
			}
		});

		// The DynamicResource setters keep margin and padding following later changes to those
		// keys.
		Resources.Add("PageHeaderGridStyle", new Style(typeof(Grid))
		{
			BasedOn = (Style)Resources["HeaderGridStyle"],
			Setters =
			{
				new Setter { Property = View.MarginProperty, Value = new Microsoft.Maui.Controls.Internals.DynamicResource("PageHeaderSafeAreaMargin") },
				new Setter { Property = Microsoft.Maui.Controls.Layout.PaddingProperty, Value = new Microsoft.Maui.Controls.Internals.DynamicResource("PageHeaderSafeAreaPadding") }
			}
		});
	}
}
