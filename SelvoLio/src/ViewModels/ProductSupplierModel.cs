/*
 * Pairs a Supplier with a selection flag that a bound view can show and toggle.
 */
using Brimera.Objects;
using CommunityToolkit.Mvvm.ComponentModel;

namespace SelvoLio.ViewModels
{
    public partial class ProductSupplierModel : ObservableObject
    {
        public ProductSupplierModel(Supplier supplier)
        {
            // Sets the field directly, so construction raises no property-change notification.
            _Supplier = supplier;
        }

        [ObservableProperty]
        private Supplier _Supplier;

        [ObservableProperty]
        private bool _IsSelected;
    }
}
