/*
 * Binds the page to the view model passed into its constructor and calls its Loaded method once,
 * on the first appearance.
 */
namespace SelvoLio.Views;

public partial class BlobDataListNormalView : ContentPage
{
	private bool isFirstTime = true;

	public BlobDataListNormalView(ViewModels.BlobDataListNormalViewModel viewModel)
	{
		InitializeComponent();
		BindingContext = viewModel;
	}

	protected override void OnAppearing()
	{
		base.OnAppearing();

		if (isFirstTime)
		{
			((ViewModels.BlobDataListNormalViewModel)BindingContext).Loaded();
			// Cleared after the first call, so later appearances of the same page instance skip
			// Loaded.
			isFirstTime = false;
		}
	}
		
	protected override void OnDisappearing()
	{
		base.OnDisappearing();
	}
}
