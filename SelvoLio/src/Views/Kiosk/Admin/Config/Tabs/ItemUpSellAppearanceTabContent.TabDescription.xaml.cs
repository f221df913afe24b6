using SelvoLio.Kiosk.ViewModels;
using SelvoLio.ViewModels;

namespace SelvoLio.Views.Kiosk.Admin.Config.Tabs;

/// <summary>
/// Onglet "Item up sell" dans la catégorie Apparence de la config du kiosk.
/// </summary>
public partial class ItemUpSellAppearanceTabContent : ScrollView
{
	/// <summary>
	/// Code-behind only builds the XAML tree; bindings resolve against KioskConfigDialogModel
	/// supplied as BindingContext.
	/// </summary>
	public ItemUpSellAppearanceTabContent()
	{
		InitializeComponent();
	}
}
