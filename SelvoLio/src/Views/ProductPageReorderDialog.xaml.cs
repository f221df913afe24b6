namespace SelvoLio.Views;

using Converters;
using ViewModels;

using Brimera.ApplicationObjects;
using Brimera.Objects;

/// <summary>
/// The ProductPageReorderDialog.
/// </summary>
public partial class ProductPageReorderDialog
{
	/// <summary>
	/// Constructs <see cref="ProductPageReorderDialog"/>.
	/// </summary>
	/// <param name="viewModel">The view model.</param>
	/// <param name="callback">The callback.</param>
	public ProductPageReorderDialog(ProductPageReorderDialogModel viewModel, Action<bool?> callback)
	{
		// Assigned before Loaded runs, so the view model already holds the callback when loading
		// starts.
		viewModel.Callback = callback;

		viewModel.Loaded();

		InitializeComponent();

		// Set last, so the bindings first read the view model after Loaded has run.
		BindingContext = viewModel;
	}
}
