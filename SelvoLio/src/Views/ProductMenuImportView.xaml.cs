using SelvoLio.ViewModels;
using Microsoft.Maui.Controls;

namespace SelvoLio.Views
{
    // Page for importing product menu entries.
    public partial class ProductMenuImportView : ContentPage
    {
        // Tracks whether OnAppearing is being called for the first time.
        private bool _IsFirstTime = true;

        // Initializes the page with a view model and sets the binding context.
        public ProductMenuImportView(ProductMenuImportViewModel viewModel)
        {
            InitializeComponent();
            BindingContext = viewModel;
        }

        // Notifies the view model the first time the page appears.
        protected override void OnAppearing()
        {
            base.OnAppearing();

            if (!_IsFirstTime)
                return;

            // Cleared before calling Loaded so later OnAppearing calls, such as returning to this
            // page, skip loading even if Loaded throws.
            _IsFirstTime = false;
            ((ProductMenuImportViewModel)BindingContext).Loaded();
        }
    }
}
