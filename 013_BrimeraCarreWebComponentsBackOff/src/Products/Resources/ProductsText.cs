namespace Brimera.CarreWebComponents.BackOffice.Products.Resources;

/// <summary>
/// Marker type for the Products page translations: it is only here so that the page can inject an <c>IStringLocalizer{ProductsText}</c>
/// resolving to its own .fr.resx / .en.resx / .es.resx / .de.resx. Not to be used anywhere else.
/// </summary>
public sealed class ProductsText
{
}
