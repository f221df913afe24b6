namespace Brimera.CarreWebComponents.BackOffice.Products.Form.Resources;

/// <summary>Marker for the product-form message resources.</summary>
public sealed class ProductFormText;
