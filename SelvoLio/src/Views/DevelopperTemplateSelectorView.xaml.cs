using Brimera.ApplicationObjects;
using Brimera.Objects;
using Brimera.Objects.Extensions;
using SelvoLio.ViewModels;

namespace SelvoLio.Views;

/// <summary>
/// Vue de développement pour tester la sélection du template à afficher.
/// </summary>
public partial class DevelopperTemplateSelectorView : ContentPage
{
    /// <summary>
    /// Constructeur.
    /// </summary>
    /// <param name="viewModel">ViewModel.</param>
    public DevelopperTemplateSelectorView(DevelopperTemplateSelectorViewModel viewModel)
    {
        InitializeComponent();
        BindingContext = viewModel;
        viewModel.Loaded();

        // Runs the increment once at load, so a loaded price of 10 first shows as 11 (green).
        UpdateContentView(viewModel.Product);
    }

    /// <summary>
    /// Met à jour la vue dynamique avec le template approprié selon le prix du produit.
    /// </summary>
    /// <param name="product">Produit utilisé pour choisir le template.</param>
    private void UpdateContentView(Product product)
    {
        // Incrémente le prix du produit pour tester le template
        product.StandardUnitSellPrice += 1m;

        // Only whole even prices pick TemplateA (red); 4.5 % 2 is 0.5, so it gets TemplateB
        // (green). The new view inherits the page's BindingContext, which resolves its Product
        // binding.
        var template = (product.StandardUnitSellPrice % 2 == 0) ? (DataTemplate)Resources["TemplateA"] : (DataTemplate)Resources["TemplateB"];

        // Associe le contenu du template à la ContentView
        DynamicContentView.Content = (View)template.CreateContent();
    }

    /// <summary>
    /// Bouton de test
    /// </summary>
    private void Button_Clicked(object sender, EventArgs e)
    {
        // Each click raises the price by one more and rebuilds the card.
        UpdateContentView(((DevelopperTemplateSelectorViewModel)BindingContext).Product);
    }
}
