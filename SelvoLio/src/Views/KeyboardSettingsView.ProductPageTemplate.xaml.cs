/*
 * Gives the partial page a template that creates ProductPageHolderGridStyleRenriLiaView items.
 */
using SelvoLio.Controls;
using Microsoft.Maui.Controls;
namespace SelvoLio.Views;

public partial class KeyboardSettingsView : ContentPage
{
	/// <summary>
	/// The expression body builds a new DataTemplate on every read.
	/// </summary>
	private static DataTemplate ProductPageTemplate => new DataTemplate(typeof(ProductPageHolderGridStyleRenriLiaView));
}
