/*
 * Observable item pairing a sales order with a color palette; the toolkit generates
 * change-notifying properties from both fields.
 */
using Brimera.Objects;
using CommunityToolkit.Mvvm.ComponentModel;
using Brimera.Objects.UIConfig;

namespace SelvoLio.ViewModels;

public partial class PendingSalesOrderItemModel : ObservableObject
{
    [ObservableProperty]
    private SalesOrder _SalesOrder;
    
    [ObservableProperty]
    private ColorPalette _ColorPalette;
}
