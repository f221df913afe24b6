namespace Brimera.CarreWebComponents.BackOffice.Products.Categories;

/// <summary>
/// Helper for manipulations on Category accounting accounts.
/// </summary>
public static class CategoryAccount
{
    /// <summary>
    /// Blank or whitespace-only numbers become null, and any other is trimmed, so " 706 " becomes
    /// "706".
    /// </summary>
    public static string? Clean(string? number) => string.IsNullOrWhiteSpace(number) ? null : number.Trim();
}
