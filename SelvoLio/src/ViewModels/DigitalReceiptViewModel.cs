/*
 * Holds the values a digital receipt page binds to: owner, transaction date as a value and as a
 * string, an optional action code and the gross total.
 */
using System;
using Brimera.ApplicationObjects;
using SelvoLio.Views;

namespace SelvoLio.ViewModels;

#pragma warning disable CA1822 // Mark members as static — BusinessContext est exposé comme propriété d'instance pour le binding XAML.
public partial class DigitalReceiptViewModel : BaseBusinessPageViewModel
{
    public string ReceiptOwner { get; set; }

    public DateTime DateTransaction { get; set; }
    public string DateTransactionString { get; set; }

    public string? ActionUTCode { get; set; }


    /// <summary>Contexte métier (compte, etc.) — accessible depuis les bindings XAML ({Binding BusinessContext…}).</summary>
    public Brimera.ApplicationObjects.BusinessContext BusinessContext => Brimera.ApplicationObjects.BusinessContext.Current;

    public decimal GrossTotal { get; set; }


    public DigitalReceiptViewModel(ViewModelService viewModelService)
        :base(viewModelService)
    {
        // Read once at construction, so a later change of user in the business context does not
        // update ReceiptOwner.
        ReceiptOwner = BusinessContext.Current.UserName;
    }
}
#pragma warning restore CA1822
