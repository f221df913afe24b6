using System;
using System.Collections.Generic;
using System.Linq;

namespace Brimera.Objects
{
    // Le scan ne remonte qu'une fiche produit de vente. Le catalogue des fiches est
    // fourni à la résolution comme une entrée : elle ne connaît pas la source des
    // fiches produit.
    //
    // Une combinaison (ProductConfiguration) a son propre code barre : le scan le
    // résout sur le modèle de la fiche avec le prix de vente propre à la variante.

    /// <summary>
    /// Fiche produit visée par une variante de code-barres : la fiche de base et la
    /// combinaison (prix de vente unitaire propre à la variante).
    /// </summary>
    public class BarCodeVariant
    {
      /// <summary>
      /// This is the product record from the filtered catalog, not the combination itself.
      /// </summary>
      public Product Product { get; set; }
      public Guid ProductConfigurationId { get; set; }
      /// <summary>
      /// This is the variant's own price when it is marked as custom, otherwise the product's
      /// standard price.
      /// </summary>
      public decimal UnitPrice { get; set; }
    }
 
    /// <summary>
    /// Catalogue des codes barre connu du lecteur : les fiches produit de vente.
    /// </summary>
    public class ProductListBarCodeCatalog : IBarCodeCatalog
    {
      /// <summary>
      /// This holds a deferred query and is evaluated again on each lookup, so changes to the
      /// source list show through.
      /// </summary>
      private readonly IEnumerable<Product> _Catalog;
      private readonly IEnumerable<ProductConfiguration> _Configurations;

      /// <param name="products">Les fiches produit chargées (actives et inactives).</param>
      /// <param name="configurations">Les combinaisons chargées, balayées lorsqu'une fiche n'est pas trouvée par son code barre (optionnel).</param>
      public ProductListBarCodeCatalog(IEnumerable<Product> products, IEnumerable<ProductConfiguration> configurations = null)
      {
        // seules les fiches de vente sont retenues. Une fiche désactivée n'est pas éligible.
        _Catalog = (products ?? Enumerable.Empty<Product>())
          .Where(p => p.ProductType == EProductType.Product && p.ProductStatus != EProductStatus.Deactivated);
        // This may be null, and then no variant is ever found.
        _Configurations = configurations;
      }

      public Product FindByBarCode(string barCode)
      {
        // Separators or spaces left by the reader are dropped before comparing. A code with no
        // digits matches nothing.
        string clean = new string(barCode.Where(char.IsDigit).ToArray());    // seuls les chiffres sont retenus
        if (clean.Length == 0)
          return null;

        // The query is materialised once here because up to three searches follow.
        IList<Product> catalog = _Catalog as IList<Product> ?? _Catalog.ToList();

        // données historiques où les codes barre sont sur 12 chiffres et non 13.
        Product product = catalog.FirstOrDefault(p => p.BarCode == clean);
        if (product != null)
          return product;

        // A 13-digit scan also matches a stored code that begins with its first 12 digits, such as
        // a stored value without its check digit.
        if (clean.Length == 13)
          return catalog.FirstOrDefault(p => p.BarCode != null && p.BarCode.StartsWith(clean.Substring(0, 12)));

        // A 12-digit scan matches any stored code that begins with it, such as the same code
        // stored with a check digit.
        if (clean.Length == 12)
          return catalog.FirstOrDefault(p => p.BarCode != null && p.BarCode.StartsWith(clean));
        // An 8-digit EAN8 is compared with a stored 7-digit value, its first seven digits without
        // the check digit.
        if (clean.Length == 8)    // codes EAN8
          return catalog.FirstOrDefault(p => p.BarCode == clean.Substring(0, 7));

        return null;
      }

      public Product FindByUpcCode(string upcCode)
      {
        // The UPC is compared exactly as given, without removing non-digits.
        return _Catalog.FirstOrDefault(p => p.UpcCode == upcCode);
      }

      public Product FindByInternalCode(string code)
      {
        if (string.IsNullOrEmpty(code))
          return null;

        // The comparison ignores case. When codes differ only by case, the first product found is
        // returned.
        return _Catalog.FirstOrDefault(p => string.Compare(code, p.InternalCode, true) == 0);
      }

      public BarCodeVariant FindByVariantBarCode(string barCode)
      {
        // A deactivated combination is skipped, so a scan can still reach a later active
        // combination with the same code.
        var variant = _Configurations?.FirstOrDefault(c
          => c.BarCode == barCode && c.ProductStatus != EProductStatus.Deactivated);

        if (variant == null)
          return null;

        var product = _Catalog.FirstOrDefault(p => p.ProductId == variant.ProductId);
        // The variant's product must itself be an active sales product; otherwise the variant is
        // ignored.
        if (product == null)
          return null;

        return new BarCodeVariant
        {
          Product = product,
          ProductConfigurationId = variant.ProductConfigurationId,
          UnitPrice = variant.IsCustomStandardUnitSellPrice ? variant.StandardUnitSellPrice : product.StandardUnitSellPrice,
        };
      }
    }
}
