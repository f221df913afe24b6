namespace Brimera.CarreWebComponents.BackOffice.Products.Resources;

/// <summary>
/// Marker type for the Products page translations: it is only here so that the page can inject an <c>IStringLocalizer{ProductsText}</c>
/// resolving to its own .fr.resx / .en.resx / .es.resx / .de.resx. Not to be used anywhere else.
/// </summary>
public sealed class ProductsText
{
    // Keys the pages name through nameof.
    public const string BrandDeleteFailed = nameof(BrandDeleteFailed);
    public const string BrandDeleted = nameof(BrandDeleted);
    public const string BrandExists = nameof(BrandExists);
    public const string BrandTitle = nameof(BrandTitle);
    public const string Confirm = nameof(Confirm);
    public const string DeleteBrandConfirm = nameof(DeleteBrandConfirm);
    public const string Error = nameof(Error);
    public const string No = nameof(No);
    public const string RetrySave = nameof(RetrySave);
    public const string SaveError = nameof(SaveError);
    public const string Yes = nameof(Yes);
}
