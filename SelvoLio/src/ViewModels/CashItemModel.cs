/*
 * Holds one cash line's quantity, value, total, bar code and selection flag; the toolkit generates
 * public properties that raise change notifications.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using System.Diagnostics.CodeAnalysis;

namespace SelvoLio.ViewModels
{
    public partial class CashItemModel : ObservableObject
    {
        [ObservableProperty]
        private int _Quantity;
        [ObservableProperty]
        private decimal _Value;
        [ObservableProperty]
        private decimal _Total;


        [ObservableProperty]
        private string _BarCode;

        [ObservableProperty]
        private bool _IsSelected;
    }
}
