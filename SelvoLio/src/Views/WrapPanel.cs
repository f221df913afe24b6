/*
 * Lays out children with a WrapLayout built from the Spacing size, and each change to Spacing
 * swaps in a new WrapLayout built from the new value.
 */
using Microsoft.Maui.Controls;
using Microsoft.Maui.Layouts;

namespace SelvoLio.Views;

public class WrapPanel : VerticalStackLayout
{
	public static readonly BindableProperty SpacingProperty =
			BindableProperty.Create(nameof(Spacing), typeof(Size), typeof(WrapPanel), new Size(0, 0), BindingMode.TwoWay,
				propertyChanged: (bindable, oldValue, newValue) =>
				{
					var hsw = (WrapPanel)bindable;
					// The default Size(0, 0) never reaches this line; the constructor installs
					// the initial WrapLayout.
					hsw.Layout = new WrapLayout((Size)newValue);
				});

	public WrapPanel()
	{
		// Spacing still holds its default Size(0, 0) at this point.
		Layout = new WrapLayout(Spacing);
	}

	public Size Spacing
	{
		get => (Size)GetValue(SpacingProperty);
		// Assigning a Size equal to the current one raises no property change, so the existing
		// layout is kept.
		set => SetValue(SpacingProperty, value);
	}
}
