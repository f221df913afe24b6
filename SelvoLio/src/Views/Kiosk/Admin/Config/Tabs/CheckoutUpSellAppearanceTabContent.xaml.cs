using SelvoLio.ViewModels;

namespace SelvoLio.Views.Kiosk.Admin.Config.Tabs;

/// <summary>
/// Onglet "Apparence" de la page "Vente additionnelle à l'étape du panier".
/// </summary>
public partial class CheckoutUpSellAppearanceTabContent : ScrollView
{
    public CheckoutUpSellAppearanceTabContent()
    {
        // Builds the layout defined in the markup; named elements exist only after this call.
        InitializeComponent();
    }
}
