/*
 * Supplies a factory that builds each list item's view: a grid holding one padded label showing
 * the item's Name.
 */
using System;
using SelvoLio.ViewModels;
using SelvoLio.Views;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Xaml;
using Microsoft.Win32;
using System.Xml.XPath;

namespace SelvoLio.Views
{
    public partial class MultiSelectionListDialog : ContentPage
    {
		private Func<View> LoadDataTemplate()
		{
			return () =>
			{
				var parantLabel = new Label { Padding = new Thickness(4, 4, 4, 4) };
				// Page resources win over application resources; with neither key found, the label
				// keeps its default style.
				if (Resources.TryGetValue("TransparentButton", out var transparentStyle)
					|| (Application.Current != null && Application.Current.Resources.TryGetValue("TransparentButton", out transparentStyle)))
				{
					parantLabel.Style = transparentStyle as Style;
				}
				// Resolved against whatever BindingContext the returned grid later receives.
				parantLabel.SetBinding(Label.TextProperty, new Binding(nameof(ChoiceItem.Name)));
				parantLabel.VerticalOptions = LayoutOptions.Center;
				var parentGrid = new Grid();

				parentGrid.Children.Add(parantLabel);
				return parentGrid;
			};
		}
	}
}
