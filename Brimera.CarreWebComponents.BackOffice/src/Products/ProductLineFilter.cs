/*
 * Narrows product lines by category prefix, by subcategory prefix within a category, and by
 * keyword across name, internal code and barcode, all case-insensitively, returning a new list.
 */
using Brimera.Objects;

namespace Brimera.CarreWebComponents.BackOffice.Products;

public static class ProductLineFilter
{
    public static List<ProductLine> Apply(IEnumerable<ProductLine> products, string? category, string? subCategory,
        string? keyword)
    {
        // The no-category name means no category filter, and without a category filter the
        // subcategory is ignored.
        if (!string.IsNullOrEmpty(category) && category != ProductCategory.NoProductCategoryName)
        {
            products = products.Where(p => p.ProductCategoryName?.StartsWith(category,
                StringComparison.InvariantCultureIgnoreCase) ?? false);
            // L'"Aucune sous-catégorie" gardée depuis la navigation doit rester libre :
            // ce n'est pas un filtre sur le nom.
            if (!string.IsNullOrEmpty(subCategory) && subCategory != "AUCUNE")
            {
                products = products.Where(p => p.ProductSubCategoryName?.StartsWith(subCategory,
                    StringComparison.InvariantCultureIgnoreCase) ?? false);
            }
        }
        if (!string.IsNullOrEmpty(keyword))
        {
            // Keywords of three or more characters match anywhere, shorter ones only at the start:
            // "ke" finds "Kebab" but not "Baked", while "ked" finds "Baked".
            Func<string?, bool> match = keyword.Length > 2
                ? value => value?.Contains(keyword, StringComparison.InvariantCultureIgnoreCase) ?? false
                : value => value?.StartsWith(keyword, StringComparison.InvariantCultureIgnoreCase) ?? false;
            products = products.Where(p => match(p.Name) || match(p.InternalCode) || match(p.BarCode));
        }
        return [.. products];
    }
}
