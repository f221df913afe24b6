/*
 * Builds the dialog's choice-row template, in which each row is a grid holding a padded,
 * vertically centred label that is bound to an item's Name and styled from page or application
 * resources.
 */
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using SelvoLio.ViewModels;

namespace SelvoLio.Views;

public partial class MultiSelectionListDialog : ContentPage
{
	private DataTemplate CreateChoiceItemTemplate()
	{
		// The factory runs each time a row is created, so every row gets its own grid and label.
		return new DataTemplate(() =>
		{
			Grid grid = new Grid();
			Label label = new Label();
			label.Padding = new Thickness(4.0, 4.0, 4.0, 4.0);
			label.Style = FindStyle("TransparentButton");
			label.SetBinding(Label.TextProperty, new Binding(nameof(ChoiceItem.Name)));
			label.VerticalOptions = LayoutOptions.Center;
			grid.Children.Add(label);
			return grid;
		});
	}

	private Style FindStyle(string key)
	{
		// Page resources take priority over application resources, and a missing key or a
		// non-Style value gives null.
		if (Resources != null && Resources.TryGetValue(key, out object value))
		{
			return value as Style;
		}
		if (Application.Current != null && Application.Current.Resources.TryGetValue(key, out value))
		{
			return value as Style;
		}
		return null;
	}
}
