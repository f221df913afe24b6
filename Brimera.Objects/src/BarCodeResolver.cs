using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace Brimera.Objects
{
  /// <summary>
  /// Interprétation d'un code barre scanné au point de vente.
  /// </summary>
  public static class BarCodeResolver
  {
    /// <summary>
    /// Résout un code barre scanné en <see cref="EBarCodeResolutionKind.Product"/> avec
    /// les messages standards de la caisse. Les préfixes (prix, presse, pesée, client,
    /// option client) sont lus dans les options de lecteur.
    /// </summary>
    public static BarCodeResolution Resolve(string rawBarCode, BarCodeReaderOptions options, IEnumerable<Product> products)
    {
      // Without configurations, a combination barcode is never matched, so it falls through to
      // scale, customer or unknown handling.
      return Resolve (rawBarCode, options, products, null);
    }
    /// <summary>
    /// Avec <paramref name="configurations"/>, un code barre de combinaison résout aussi
    /// la fiche du modèle, son code et son prix de vente propres.
    /// </summary>
    public static BarCodeResolution Resolve(string rawBarCode, BarCodeReaderOptions options, IEnumerable<Product> products, IEnumerable<ProductConfiguration> configurations)
    {
      // Both list overloads build a new catalog on every scan, so the product filter is applied
      // again each time.
      return Resolve (rawBarCode, options, new ProductListBarCodeCatalog (products, configurations));
    }
    public static BarCodeResolution Resolve(string rawBarCode, BarCodeReaderOptions options, IBarCodeCatalog catalog)
    {
      // Fewer than two characters cannot give the two-character prefix read below.
      if (string.IsNullOrEmpty(rawBarCode) || rawBarCode.Length < 2)
        return new BarCodeResolution { Kind = EBarCodeResolutionKind.Ignored };

      options = options ?? new BarCodeReaderOptions();
      string barCode = rawBarCode;
      // The prefix is read from the code as scanned. The price and weight tests of a 12-digit code
      // read it again once padded, so that it is classified on the same offsets as its fields.
      string prefix = barCode.Substring(0, 2);

      // 1. correspondance sur le CODE BARRE ou le code UPC de la fiche produit
      Product product = catalog.FindByBarCode(barCode) ?? catalog.FindByUpcCode(barCode);
      // A direct catalog match always wins, even when the code also carries a scale, press or
      // customer prefix.
      if (product != null)
        return Found(product);


      // 1bis. correspondance exacte sur le CODE BARRE d'une combinaison : résolue sur
      // le modèle de la fiche, avec le prix de vente propre à la variante
      BarCodeVariant configurationHit = catalog.FindByVariantBarCode(rawBarCode);
      // The variant lookup uses the raw string as scanned, while the product lookup above keeps
      // only its digits.
      if (configurationHit != null)
        return new BarCodeResolution
        { Kind = EBarCodeResolutionKind.Product, Product = configurationHit.Product, ProductConfigurationId = configurationHit.ProductConfigurationId, UnitPrice = configurationHit.UnitPrice, IsDirectMatch = true };

      // 2. codes de la balance de caisse à 12 ou 13 chiffres
      if (barCode.Length == 13 || barCode.Length == 12)
      {
        // Padding to 13 characters lets the price, press and weight readers use the same offsets
        // for both lengths.
        if (barCode.Length == 12)
          barCode = "0" + barCode;
        string paddedPrefix = barCode.Substring(0, 2);

        // Order decides when several rules match: price first, then press, then weight, then
        // customer, then customer option.
        if (Contains(options.CodePrice_Prefixes, paddedPrefix))
          return ResolvePrice(barCode, options, catalog);

        // The press test is given the padded code, like the price and weight tests, which use the
        // padded prefix.
        if (options.IsCodePresse(barCode))
          return ResolvePress(barCode, options, catalog);

        // Weight labels are used only when no price or press rule matched.
        if (Contains(options.CodeWeight_Prefixes, paddedPrefix))
          return ResolveWeight(barCode, catalog);

        // 3. code barre d'une carte de fidélité client : ce n'est pas un produit
        if (Contains(options.Customer_Prefixes, prefix))
          return NotAProduct(rawBarCode, EBarCodeNonProductKind.Customer);

        // 4. case à cocher d'option client : ce n'est pas un produit
        if (Contains(options.CustomerOption_Prefixes, prefix))
          return NotAProduct(rawBarCode, EBarCodeNonProductKind.CustomerOption);
      }

      // 5. carte de fidélité d'une autre longueur
      if (Contains(options.Customer_Prefixes, prefix))
        return NotAProduct(rawBarCode, EBarCodeNonProductKind.Customer);

      // IsUnknownCode separates this refusal from a refusal of a known format whose product, price
      // or weight could not be read.
      BarCodeResolution retval = BarCodeResolution.Refuse($"CODE BARRE {rawBarCode} INCONNU");
      retval.IsUnknownCode = true;
      return retval;
    }

    /// <summary>
    /// Trouve un produit à partir de son CODE INTERNE.
    /// </summary>
    public static Product FindByInternalCode(IEnumerable<Product> products, string code)
    {
      return new ProductListBarCodeCatalog (products).FindByInternalCode (code);
    }

    /// <summary>
    /// The configured prefixes are one string searched as a substring, so any match inside it
    /// counts. A null list never matches.
    /// </summary>
    private static bool Contains(string prefixes, string prefix)
    {
      return prefixes != null && prefixes.Contains(prefix);
    }

    private static BarCodeResolution Found(Product product)
    {
      return new BarCodeResolution { Kind = EBarCodeResolutionKind.Product, Product = product, IsDirectMatch = true };
    }

    private static BarCodeResolution NotAProduct(string rawBarCode, EBarCodeNonProductKind kind)
    {
      return new BarCodeResolution
      {
        Kind = EBarCodeResolutionKind.NotAProduct,
        NonProductKind = kind,
        Message = $"CODE {rawBarCode} : CE N'EST PAS UN PRODUIT"
      };
    }

    /// <summary>
    /// Layout on the 13-digit code: 2-digit prefix, 5-digit internal code, 5-digit price in cents,
    /// and a final digit that is not read. For example, price field "01250" gives 12.50.
    /// </summary>
    private static BarCodeResolution ResolvePrice(string barCode, BarCodeReaderOptions options, IBarCodeCatalog catalog)
    {
      string productCode = barCode.Substring(2, 5);          // 5 chiffres : code interne
      string priceCode = barCode.Substring(7, 5);            // 5 chiffres : prix

      Product product = catalog.FindByInternalCode(productCode);
      if (product == null)
      {
        BarCodeResolution unknown = BarCodeResolution.Refuse("PRODUIT INCONNU : " + productCode);
        // The code is returned so that the caller can offer to create the missing product.
        unknown.ProductCodeToCreate = productCode;
        return unknown;
      }

      if (!int.TryParse(priceCode, NumberStyles.Integer, CultureInfo.CurrentCulture, out var priceRaw))
        return BarCodeResolution.Refuse("PRIX INCONNU : " + priceCode);

      // Priced labels carry cents, so dividing by 100 is exact and the rounding never changes the
      // value.
      decimal price = Math.Round((decimal)priceRaw / 100, 2, MidpointRounding.AwayFromZero);

      // si la monnaie de configuration est le franc, le prix saisi est en franc et
      // converti en euro par le rapport officiel de conversion
      if (options.CodePrice_Currency == BrimeraCurrency.FRF_CurrencyCode)
        price = Math.Round(price / BrimeraCurrency.FRFCurrency.RatioToEuro, 2, MidpointRounding.AwayFromZero);

      return new BarCodeResolution
      {
        Kind = EBarCodeResolutionKind.Product,
        Product = product,
        UnitPrice = price,
      };
    }

    private static BarCodeResolution ResolvePress(string barCode, BarCodeReaderOptions options, IBarCodeCatalog catalog)
    {
      // on teste d'abord le code produit des trois premiers chiffres, puis le préfixe
      // presse configuré.
      string productCode = barCode.Substring(0, 3);
      // Digits 8 to 11 hold the price in cents, for example "0150" gives 1.50. Characters 3 to 7
      // and the last digit are not read.
      string priceCode = barCode.Substring(8, 4);            // 4 chiffres : centimes

      // The configured press prefix string is also tried as an internal code. This lets a single
      // generic press product take every press code.
      Product product = catalog.FindByInternalCode(productCode) ?? catalog.FindByInternalCode(options.CodePresse_Prefixes);
      if (product == null)
        return BarCodeResolution.Refuse($"PRODUIT AVEC CODE '{productCode}' NON TROUVE");

      if (!int.TryParse(priceCode, NumberStyles.Integer, CultureInfo.CurrentCulture, out var priceRaw))
        return BarCodeResolution.Refuse("PRIX INCONNU : " + priceCode);

      return new BarCodeResolution
      {
        Kind = EBarCodeResolutionKind.Product,
        Product = product,
        UnitPrice = Math.Round((decimal)priceRaw / 100, 2, MidpointRounding.AwayFromZero),
      };
    }

    /// <summary>
    /// The weight label does not set a price: the quantity is the weight and the product's own unit
    /// price is used.
    /// </summary>
    private static BarCodeResolution ResolveWeight(string barCode, IBarCodeCatalog catalog)
    {
      string productCode = barCode.Substring(2, 5);          // 5 chiffres : code interne
      string weightCode = barCode.Substring(7, 5);           // 5 chiffres : grammes

      Product product = catalog.FindByInternalCode(productCode);
      if (product == null)
        return BarCodeResolution.Refuse("PRODUIT INCONNU : " + productCode);

      if (!int.TryParse(weightCode, NumberStyles.Integer, CultureInfo.CurrentCulture, out var grams))
        return BarCodeResolution.Refuse("POIDS INCONNU : " + weightCode);

      // poids en grammes converti en kilogramme : le prix unitaire de la fiche est
      // repris tel quel.
      return new BarCodeResolution
      {
        Kind = EBarCodeResolutionKind.Product,
        Product = product,
        Qty = Math.Round(grams / 1000.0, 3, MidpointRounding.AwayFromZero),
        UnitPrice = product.StandardUnitSellPrice,
      };
    }
  }

}
