/*
 * Page that lists machine cards: it assigns an item template, binds the injected view model and
 * calls its Loaded method during construction.
 */
using SelvoLio.ViewModels;

namespace SelvoLio.Views;

public partial class TimeTrackerListView : ContentPage
{
	public TimeTrackerListView( TimeTrackerListViewModel viewModel)
	{
		InitializeComponent();
		// LoadDataTemplate is passed as the factory, so each list item is built by a card template
		// that holds this page.
		MachineList.ItemTemplate = new DataTemplate(new MachineCardTemplate(this).LoadDataTemplate);
		BindingContext = viewModel;
		viewModel.Loaded();	
	}

	protected override void OnDisappearing()
	{
		base.OnDisappearing();
		
	}
}
