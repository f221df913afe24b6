using Microsoft.Maui.Controls;
using Brimera.Objects;
using SelvoLio.ViewModels;

namespace SelvoLio.Views
{
	/// <summary>
	/// Vue XAML qui affiche la liste des catégories de produits et permet de les modifier.
	/// </summary>
	public partial class ProductCategoryListView : ContentPage
	{
		public ProductCategoryListView(ProductCategoryListViewModel viewModel)
		{
			InitializeComponent();
			BindingContext = viewModel;
			viewModel.Loaded();
		}
	}
}
