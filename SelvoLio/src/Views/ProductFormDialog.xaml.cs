/*
 * Page code-behind that builds its markup-defined controls and leaves binding-context handling to
 * the base page.
 */
using SelvoLio.ViewModels;
using Brimera.Objects;

namespace SelvoLio.Views
{
    public partial class ProductFormDialog : ContentPage
    {
        public ProductFormDialog()
        {
            InitializeComponent();
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
        }
    }
}
