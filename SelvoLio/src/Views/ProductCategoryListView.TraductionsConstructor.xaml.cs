/*
 * Builds the product category list page, loading its view translations and extra view model
 * resource keys before the XAML components are initialized.
 */
namespace SelvoLio.Views;

/// <summary>
/// 
/// PRODUCT CATEGORY LIST VIEW
/// 
/// </summary>
public partial class ProductCategoryListView : ContentPage
{


	public ProductCategoryListView()
	{
		// Using nameof ties each key to its view model member, so renaming a member also changes
		// its key.
		this.LoadViewTraductions<ProductCategoryListView>(extraRessources: [
			// Threats
			nameof(ProductCategoryListViewModel.Threats.GetCategoriesFailed),
			nameof(ProductCategoryListViewModel.Threats.NameRequired),
			nameof(ProductCategoryListViewModel.Threats.SubCategoryExists),

			// Content
			nameof(ProductCategoryListViewModel.Content.Category),
			nameof(ProductCategoryListViewModel.Content.SubCategory),
			nameof(ProductCategoryListViewModel.Content.Count),
		]);
		InitializeComponent();
	}
}
