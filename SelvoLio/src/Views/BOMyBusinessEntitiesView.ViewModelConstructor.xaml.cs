
/*
 * Binds the view model to the page, templates the store list, then starts loading.
 */
using SelvoLio.ViewModels;

namespace SelvoLio.Views;

public partial class BOMyBusinessEntitiesView : ContentPage
{
	public BOMyBusinessEntitiesView(BOMyBusinessEntitiesViewModel vm)
	{
		this.BindingContext = vm;
		InitializeComponent();
		// Must follow InitializeComponent, which assigns StoreList.
		BindableLayout.SetItemTemplate(StoreList, new DataTemplate(new UserStoreCardTemplate(this).LoadDataTemplate));
		vm.Loaded();
	}
}
