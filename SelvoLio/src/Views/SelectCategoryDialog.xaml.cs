/*
 * Builds a page whose item template shows each product category's Name in a padded, vertically
 * centred label, styled by the "TransparentButton" resource.
 */
using Brimera.Objects;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Label = Microsoft.Maui.Controls.Label;

namespace SelvoLio.Views;

public partial class SelectCategoryDialog : ContentPage
{
	public SelectCategoryDialog()
	{
		InitializeComponent();
	}

	/// <summary>
	/// Each read returns a new DataTemplate, and its factory runs once per displayed item.
	/// </summary>
	internal DataTemplate CategoryItemTemplate => new DataTemplate(() =>
	{
		var grid = new Grid();
		var label = new Label
		{
			Padding = new Thickness(4d, 4d, 4d, 4d),
			Style = FindResource("TransparentButton") as Style
		};
		label.SetBinding(Label.TextProperty, nameof(ProductCategory.Name));
		label.VerticalOptions = LayoutOptions.Center;
		grid.Children.Add(label);
		return grid;
	});

	/// <summary>
	/// Page resources win over application resources. A missing key returns null, so the label's
	/// Style stays null.
	/// </summary>
	private object FindResource(string key)
	{
		if (Resources != null && Resources.TryGetValue(key, out var value))
			return value;
		if (Application.Current?.Resources != null && Application.Current.Resources.TryGetValue(key, out value))
			return value;
		return null;
	}
}
