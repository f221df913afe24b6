/*
 * Builds an Entry style in code whose text and placeholder colors follow the app's light or dark
 * theme, with a dimmer text color in the Disabled visual state. Each theme-aware setter comes from
 * CreateThemeSetter, which runs an AppThemeBindingExtension through a small service provider that
 * names a Setter's Value as the binding target. The colors are read by key from the page's
 * Resources, so those keys must be present there.
 */
using Microsoft.Maui.Controls.Xaml;

namespace SelvoLio.Views;

public partial class AboutSettingsView : ContentPage
{
	public AboutSettingsView()
	{
		InitializeComponent();
	}

	private Style CreateEntryStyle(double fontSizeNormal)
	{
		var entryStyle = new Style(typeof(Entry));
		entryStyle.Setters.Add(CreateThemeSetter(Entry.TextColorProperty, (Color)Resources["Black"], (Color)Resources["White"]));
		entryStyle.Setters.Add(new Setter { Property = VisualElement.BackgroundColorProperty, Value = Colors.Transparent });
		entryStyle.Setters.Add(new Setter { Property = Entry.FontFamilyProperty, Value = "OpenSansRegular" });
		// The font size is fixed at the passed value and does not change with the theme.
		entryStyle.Setters.Add(new Setter { Property = Entry.FontSizeProperty, Value = fontSizeNormal });
		entryStyle.Setters.Add(CreateThemeSetter(Entry.PlaceholderColorProperty, (Color)Resources["Gray400"], (Color)Resources["Gray500"]));

		var disabledState = new VisualState { Name = "Disabled" };
		disabledState.Setters.Add(CreateThemeSetter(Entry.TextColorProperty, (Color)Resources["Gray300"], (Color)Resources["Gray600"]));

		var commonStates = new VisualStateGroup { Name = "CommonStates" };
		// The empty Normal state lets the entry leave Disabled and fall back to the style's base
		// text color.
		commonStates.States.Add(new VisualState { Name = "Normal" });
		commonStates.States.Add(disabledState);

		var stateGroups = new VisualStateGroupList();
		stateGroups.Add(commonStates);
		entryStyle.Setters.Add(new Setter { Property = VisualStateManager.VisualStateGroupsProperty, Value = stateGroups });

		return entryStyle;
	}

	private static Setter CreateThemeSetter(BindableProperty property, Color light, Color dark)
	{
		var setter = new Setter { Property = property };
		var themeBinding = new AppThemeBindingExtension { Light = light, Dark = dark };
		// The cast selects the typed ProvideValue, so the result is a BindingBase, which the
		// Setter then holds as its value.
		setter.Value = ((IMarkupExtension<BindingBase>)themeBinding).ProvideValue(new SetterValueTarget(setter));
		return setter;
	}

	private sealed class SetterValueTarget : IServiceProvider, IProvideValueTarget
	{
		public SetterValueTarget(Setter setter)
		{
			TargetObject = setter;
		}

		public object TargetObject { get; }

		public object TargetProperty => typeof(Setter).GetProperty(nameof(Setter.Value));

		public object GetService(Type serviceType)
		{
			// This provider answers only IProvideValueTarget and returns null for any other
			// service type.
			return serviceType == typeof(IProvideValueTarget) ? this : null;
		}
	}
}
