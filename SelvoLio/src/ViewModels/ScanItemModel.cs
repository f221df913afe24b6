/*
 * Observable scanned-item row whose quantity, barcode and selection flag raise change
 * notifications through CommunityToolkit-generated properties.
 */
using CommunityToolkit.Mvvm.ComponentModel;

namespace SelvoLio.ViewModels;

public partial class ScanItemModel : ObservableObject
{
    [ObservableProperty]
    public partial int Quantity { get; set; }

    [ObservableProperty]
    public partial string? BarCode { get; set; }
    [ObservableProperty]
    public partial bool IsSelected {  get; set; }

    public ScanItemModel()
    {

    }
}
