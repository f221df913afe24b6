namespace Brimera.CarreWebComponents.BackOffice.Products.Form;

/// <summary>Ce sur quoi une erreur du formulaire produit porte.</summary>
public enum ProductFormSubject
{
    Product,
    Settings,
    Brands,
    Suppliers,
    Tags,
}
