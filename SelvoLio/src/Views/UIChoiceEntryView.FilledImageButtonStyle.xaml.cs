/*
 * Builds, in code, a style for image buttons in this view: a light/dark background, rounded
 * corners and padding, plus visual states that change the background when the button is disabled
 * or pressed. Colors are read from this view's Resources each time the style is built, so those
 * keys must be present when it is called.
 */
namespace SelvoLio.Views;

public partial class UIChoiceEntryView : ContentView
{
	public UIChoiceEntryView()
	{
		InitializeComponent();
	}

	internal Style CreateImageButtonStyle()
	{
		var style = new Style(typeof(ImageButton));

		style.Setters.Add(new Setter
		{
			Property = VisualElement.BackgroundColorProperty,
			Value = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension { Light = (Color)Resources["Gray100"], Dark = (Color)Resources["Gray600"] })
		});
		// A radius of 8 with 10 units of padding on every side keeps the image inset from the
		// rounded corners.
		style.Setters.Add(new Setter { Property = ImageButton.CornerRadiusProperty, Value = 8 });
		style.Setters.Add(new Setter { Property = ImageButton.PaddingProperty, Value = new Thickness(10d) });
		style.Setters.Add(new Setter { Property = View.MarginProperty, Value = new Thickness(0d) });

		var commonStates = new VisualStateGroup { Name = "CommonStates" };

		// Normal has no setters, so leaving Disabled or Pressed returns the background to the base
		// light/dark value set above.
		var normalState = new VisualState { Name = "Normal" };
		commonStates.States.Add(normalState);

		var disabledState = new VisualState { Name = "Disabled" };
		disabledState.Setters.Add(new Setter
		{
			Property = VisualElement.BackgroundColorProperty,
			Value = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension { Light = (Color)Resources["Gray200"], Dark = (Color)Resources["Gray600"] })
		});
		commonStates.States.Add(disabledState);

		var pressedState = new VisualState { Name = "Pressed" };
		pressedState.Setters.Add(new Setter
		{
			Property = VisualElement.BackgroundColorProperty,
			Value = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension { Light = (Color)Resources["Ripple"], Dark = (Color)Resources["Ripple"] })
		});
		commonStates.States.Add(pressedState);

		var stateGroups = new VisualStateGroupList();
		stateGroups.Add(commonStates);

		style.Setters.Add(new Setter { Property = VisualStateManager.VisualStateGroupsProperty, Value = stateGroups });

		return style;
	}
}
