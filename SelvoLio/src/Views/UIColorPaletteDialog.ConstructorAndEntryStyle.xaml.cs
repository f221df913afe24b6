/*
 * Builds a reusable style for Entry controls in code. It sets theme-dependent text and placeholder
 * colors taken from the page's Resources, a transparent background, a fixed font family, the
 * caller's font size, and a Disabled visual state with its own text colors. The constructor loads
 * the XAML before the style can read Resources.
 */
using Debug = System.Diagnostics.Debug;

namespace SelvoLio.Views;

public partial class UIColorPaletteDialog : ContentPage
{
	public UIColorPaletteDialog()
	{
		// Loads the page's XAML, including any resources it declares, so call CreateEntryStyle
		// only after this has run.
		InitializeComponent();
		Debug.WriteLine("⚙️ UIColorPaletteDialog.xaml.cs: Constructor called");
	}

	/// <summary>
	/// Each Resources lookup throws if its key is missing, and each cast fails if the stored value
	/// is not a Color.
	/// </summary>
	private Style CreateEntryStyle(double fontSizeNormal)
	{
		var entryStyle = new Style(typeof(Entry));

		entryStyle.Setters.Add(new Setter
		{
			Property = Entry.TextColorProperty,
			Value = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension {
				Light = (Color)Resources["Black"],
				Dark = (Color)Resources["White"]
			})
		});
		entryStyle.Setters.Add(new Setter
		{
			Property = VisualElement.BackgroundColorProperty,
			Value = Colors.Transparent
		});
		entryStyle.Setters.Add(new Setter
		{
			Property = Entry.FontFamilyProperty,
			Value = "OpenSansRegular"
		});
		entryStyle.Setters.Add(new Setter
		{
			Property = Entry.FontSizeProperty,
			Value = fontSizeNormal
		});
		entryStyle.Setters.Add(new Setter
		{
			Property = Entry.PlaceholderColorProperty,
			Value = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension {
				Light = (Color)Resources["Gray400"],
				Dark = (Color)Resources["Gray500"]
			})
		});

		// Normal is added with no setters, so leaving Disabled restores the style's own colors.
		var commonStates = new VisualStateGroup { Name = "CommonStates" };
		commonStates.States.Add(new VisualState { Name = "Normal" });

		var disabledState = new VisualState { Name = "Disabled" };
		disabledState.Setters.Add(new Setter
		{
			Property = Entry.TextColorProperty,
			Value = AppThemeBindings.Create(new global::Microsoft.Maui.Controls.Xaml.AppThemeBindingExtension {
				Light = (Color)Resources["Gray300"],
				Dark = (Color)Resources["Gray600"]
			})
		});
		commonStates.States.Add(disabledState);

		var stateGroups = new VisualStateGroupList();
		stateGroups.Add(commonStates);

		entryStyle.Setters.Add(new Setter
		{
			Property = VisualStateManager.VisualStateGroupsProperty,
			Value = stateGroups
		});

		return entryStyle;
	}
}
