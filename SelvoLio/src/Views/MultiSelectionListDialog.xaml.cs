/*
 * Code-behind for a compiled XAML view; its constructor only builds the markup.
 */
using SelvoLio.ViewModels;

namespace SelvoLio.Views;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class MultiSelectionListDialog
{
	public MultiSelectionListDialog()
	{
		InitializeComponent();
	}
}
