/*
 * Wraps a Brand with an IsSelected flag that starts false, so a bound view can show and toggle
 * each brand's selection.
 */
using Brimera.Objects;
using CommunityToolkit.Maui.Core.Primitives;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;



namespace SelvoLio.ViewModels
{
    public partial class ProductBrandModel : ObservableObject
    {
        [ObservableProperty]
        Brand _Brand;

        [ObservableProperty]
        bool _IsSelected = false;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="brand"></param>
        public ProductBrandModel(Brand brand)
        {
            // Sets the backing field directly, so no property-change notification is raised during
            // construction.
            _Brand = brand;
        }

    }
}
