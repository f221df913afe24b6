
/*
 * Builds the page's bindable Navigator property and two code-defined styles. One style is for
 * image buttons, with transparent, disabled and pressed backgrounds that follow the theme. The
 * other is for labels: bold, vertically centred, placed in a grid cell, with a font size picked by
 * device idiom. Both styles read colour, font and size entries from the page's Resources, so those
 * keys must be present before either method runs.
 */
namespace SelvoLio.Views;

public partial class TechnicalLogsView : ContentPage
{
	/// <summary>
	/// Registered with no default value and no change callback, so it starts as null and setting it
	/// only stores the value.
	/// </summary>
	public static readonly BindableProperty NavigatorProperty =
	    BindableProperty.Create(
	        nameof(Navigator),
	        typeof(Navigator),
	        typeof(TechnicalLogsView)
	    );

	public Navigator? Navigator
	{
	    get => (Navigator?)GetValue(NavigatorProperty);
	    set => SetValue(NavigatorProperty, value);
	}

	private Style CreateImageButtonStyle()
	{
	    var style = new Style(typeof(ImageButton));
	    // The Normal state below has no setters, so leaving Disabled or Pressed falls back to this
	    // transparent background.
	    style.Setters.Add(new Setter { Property = VisualElement.BackgroundColorProperty, Value = Colors.Transparent });
	    style.Setters.Add(new Setter { Property = ImageButton.CornerRadiusProperty, Value = 8 });
	    style.Setters.Add(new Setter { Property = ImageButton.BorderWidthProperty, Value = 0d });
	    style.Setters.Add(new Setter { Property = ImageButton.PaddingProperty, Value = new Thickness(0d) });
	    style.Setters.Add(new Setter { Property = View.MarginProperty, Value = new Thickness(0d) });

	    // The group and state names must match the names the visual state manager switches to, or
	    // these states never apply.
	    var commonStates = new VisualStateGroup { Name = "CommonStates" };

	    var normal = new VisualState { Name = "Normal" };
	    commonStates.States.Add(normal);

	    var disabled = new VisualState { Name = "Disabled" };
	    // The casts assume these Resources keys exist and hold Color values.
	    var disabledColor = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension {
	        Light = (Color)Resources["Gray200"],
	        Dark = (Color)Resources["Gray600"]
	    });
	    disabled.Setters.Add(new Setter { Property = VisualElement.BackgroundColorProperty, Value = disabledColor });
	    commonStates.States.Add(disabled);

	    var pressed = new VisualState { Name = "Pressed" };
	    var pressedColor = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension {
	        Light = (Color)Resources["Ripple"],
	        Dark = (Color)Resources["Ripple"]
	    });
	    pressed.Setters.Add(new Setter { Property = VisualElement.BackgroundColorProperty, Value = pressedColor });
	    commonStates.States.Add(pressed);

	    var groups = new VisualStateGroupList();
	    groups.Add(commonStates);
	    style.Setters.Add(new Setter { Property = VisualStateManager.VisualStateGroupsProperty, Value = groups });

	    return style;
	}

	private Style CreateLabelStyle()
	{
	    var style = new Style(typeof(Label));
	    style.Setters.Add(new Setter { Property = Label.FontFamilyProperty, Value = Resources["DefaultFontFamily"] });
	    // Any label using this style lands in row 0, column 1 of its parent grid.
	    style.Setters.Add(new Setter { Property = Grid.RowProperty, Value = 0 });
	    style.Setters.Add(new Setter { Property = Grid.ColumnProperty, Value = 1 });
	    style.Setters.Add(new Setter { Property = Label.FontAttributesProperty, Value = FontAttributes.Bold });
	    style.Setters.Add(new Setter { Property = Label.VerticalTextAlignmentProperty, Value = TextAlignment.Center });

	    var fontSize = new OnIdiom<double>
	    {
	        Default = (double)Resources["FontSizeMedium"],
	        Phone = (double)Resources["FontSizeNormal"]
	    };
	    // The cast resolves the idiom once, when the style is created: a phone gets FontSizeNormal
	    // and every other idiom gets FontSizeMedium.
	    style.Setters.Add(new Setter { Property = Label.FontSizeProperty, Value = (double)fontSize });

	    return style;
	}
}
