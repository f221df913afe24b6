using System;
using System.Collections.Generic;
using System.Linq;

namespace Brimera.Objects.Promotions
{
  // Le verbatim de la ligne du ticket, envoyé par le PoS au lieu d'un objet SalesOrderDetail persistant pour le calcul.
  public sealed class PromoLine
  {
    // L'identifiant de la ligne.
    public string LineId { get; set; }

    /// <summary>
    /// Used to match the line against formula page product ids.
    /// </summary>
    public Guid ProductId { get; set; }

    public string ProductCode { get; set; }

    // La ligne est attachée à un produit encore existant.
    public bool HasProduct { get; set; }

    // Le type du produit de la ligne (Product.ProductType) : le contrôle DiscountVoucher est fait ici plutôt que par le
    // PoS.
    public EProductType ProductType { get; set; }

    // Le prix unitaire de définition de la formule de la ligne (SetUnitSellPrice).
    public decimal SetUnitSellPrice { get; set; }

    // La ligne a été annulée.
    public bool IsCancelled { get; set; }

    // La ligne est gratuite.
    public bool IsFree { get; set; }

    // La ligne porte une remise (DiscountValue différent de zéro).
    public decimal DiscountValue { get; set; }

    // La quantité vendue de la ligne.
    public double Qty { get; set; }

    // Le prix de liste sélectionné de la ligne.
    public int PriceType { get; set; }

    // Le prix remisé de l'unité de référence sélectionnée (SalesOrderDetail.UnitPrice).
    public decimal UnitPrice { get; set; }

    // Le taux du tax de la ligne.
    public double TaxRate { get; set; }

    // Les xFlags de la ligne.
    public int XFlags { get; set; }
  }

  // Une ligne du catalogue des formules : un produit d'une page d'une formule.
  // Une formule regroupe les lignes de même FormulaId.
  public sealed class PromoFormulaRow
  {
    /// <summary>
    /// Rows sharing this id make up one formula.
    /// </summary>
    public Guid FormulaId { get; set; }

    // L'indice de la page de la formule : ordre du ProductPage dans la formule.
    public int Index { get; set; }

    // La page de la formule.
    public Guid ProductPageId { get; set; }

    // Un produit de la page.
    public Guid ProductId { get; set; }
  }

  // Une quote-part de tax d'une formule renvoie à une taxe introuvable dans le catalogue.
  public sealed class PromoTaxMissingException : Exception
  {
    // L'indice de la tax manquante dans PromoRequestBuilder.S_PartTaxNames.
    public int Index { get; }

    /// <summary>
    /// Index is the position in S_PartTaxNames, so the message and property identify which named
    /// tax is absent.
    /// </summary>
    public PromoTaxMissingException(int index) : base(string.Format("TVA {0} introuvable", index))
    {
      Index = index;
    }
  }

  // Établit la requête de calcul des promotions à partir du ticket de vente et du catalogue des formules.
  public static class PromoRequestBuilder
  {
    // Une ligne concernée par une remise : gratuite, remisée ou ayant déclenché une offre promotionnelle.
    public static bool IsReducedLine(bool isFree, decimal discountValue, int xFlags)
    {
      // Any one of the three marks the line as already reduced, which excludes it from promotions.
      return isFree ||
             discountValue != decimal.Zero ||
             SalesOrderDetail.xFlagsGetSpecialOfferApplied(xFlags);
    }

    // La ligne entre dans le calcul des promotions : non annulée, non remisée, d'au moins une unité, de prix strictement
    // positif, attachée à un produit, pas un bon de remise.
    public static bool IsEligible(PromoLine line)
    {
      // Each condition drops lines a formula cannot count as whole units at a positive price; the
      // scale and single-unit flags stop fractional or lumped quantities entering a unit-counting
      // search.
      return !line.IsCancelled &&
             !IsReducedLine(line.IsFree, line.DiscountValue, line.XFlags) &&
             line.Qty >= 1d &&
             line.UnitPrice > decimal.Zero &&
             line.HasProduct &&
             line.ProductType != EProductType.DiscountVoucher &&
             // Ligne issue d'un poids saisi à la balance : une formule compte un nombre d'unité.
             !SalesOrderDetail.xFlagsGetManualWeight(line.XFlags) &&
             // Quantité mesurée à la balance : une formule compte un nombre d'unité.
             !SalesOrderDetail.xFlagsGetQtyFromScale(line.XFlags) &&
             // Ligne comptée comme une seule unité.
             !SalesOrderDetail.xFlagsOneUnit(line.XFlags) &&
             //item is off sales
             !SalesOrderDetail.xFlagsGetOffSales(line.XFlags);
    }

    // La formule du catalogue remplit les conditions : type formule, active, non désactivée.
    public static bool IsActiveFormula(Product product)
    {
      // Null yields false instead of throwing.
      return product != null &&
             product.ProductType == EProductType.SpecialOfferSet &&
             product.IsActive == true &&
             product.ProductStatus != EProductStatus.Deactivated;
    }

    // Le produit a une TVA par défaut renseignée.
    public static bool UsesDefaultTax(Guid? defaultTaxId)
    {
      // Guid.Empty counts as no default tax, so such products fall back to the sales type tax.
      return defaultTaxId.HasValue && defaultTaxId.Value != Guid.Empty;
    }

    // Un taux de TVA arrondi à six décimales.
    public static decimal Rate(double taxRate)
    {
      // Rounding the double before the cast keeps rates compared as decimals from differing in far
      // digits.
      return (decimal)Math.Round(taxRate, 6);
    }

    /// <summary>
    /// Copies the ticket line; SetUnitSellPrice becomes the per-unit supplement.
    /// </summary>
    public static PromoCartLine ToCartLine(PromoLine line)
    {
      return new PromoCartLine
      {
        LineId = line.LineId,
        ProductId = line.ProductId,
        ProductCode = line.ProductCode,
        Quantity = (decimal)line.Qty,
        PriceType = line.PriceType,
        UnitPrice = line.UnitPrice,
        SupplementPrice = line.SetUnitSellPrice,
        TaxRate = Rate(line.TaxRate)
      };
    }

    // Construit la requête à partir des lignes de vente et du catalogue. taxProrata vaut true quand la SysParam
    // POSBrimeraTaxProrata est activée et false sinon (formule réelle pour l'instance).
    public static PromoComputationRequest Build(IEnumerable<PromoLine> ticketLines,
                                                DateTime orderDate,
                                                bool taxProrata,
                                                IPromoCatalog catalog)
    {
      // Filtering happens before conversion so formulas are loaded only for lines that can take
      // part.
      List<PromoCartLine> lines = ticketLines.Where(IsEligible).Select(ToCartLine).ToList();
      return new PromoComputationRequest
      {
        OrderDate = orderDate,
        TaxMode = taxProrata ? PromoTaxMode.Prorata : PromoTaxMode.FormulaActual,
        Lines = lines,
        Formulas = lines.Count == 0 ? new List<PromoFormula>() : LoadFormulas(lines, catalog)
      };
    }

    // Charge les formules compatibles avec le panier : chaque page garde au moins un produit du panier, seuls les prix
    // de liste du panier strictement positifs sont retenus et une formule sans prix retenu est écartée.
    private static List<PromoFormula> LoadFormulas(List<PromoCartLine> lines, IPromoCatalog catalog)
    {
      // Materialised once because rows are grouped and re-grouped below.
      List<PromoFormulaRow> rows = catalog.GetFormulaRows().ToList();

      HashSet<Guid> cartProducts = new HashSet<Guid>(lines.Select(l => l.ProductId));
      // Only price lists used in the cart are priced, so a formula priced solely on other lists is
      // dropped.
      List<int> priceTypes = lines.Select(l => l.PriceType).Distinct().ToList();

      List<PromoFormula> formules = new List<PromoFormula>();

      foreach (IGrouping<Guid, PromoFormulaRow> formuleRows in rows.GroupBy(r => r.FormulaId))
      {
        // Les pages de la formule dans leur ordre, les doublons de page du catalogue fusionnés.
        List<PromoFormulaPage> pages = formuleRows
          .GroupBy(r => new { r.Index, r.ProductPageId })
          .OrderBy(g => g.Key.Index)
          .Select(g => new PromoFormulaPage { ProductIds = g.Select(r => r.ProductId).Distinct().ToList() })
          .ToList();
        // One page without any cart product makes the formula impossible to complete, so it is
        // skipped before the product is loaded.
        if (pages.Any(page => !page.ProductIds.Any(cartProducts.Contains)))
          continue;

        // The catalogue is assumed to return the product for every formula id; the result is
        // dereferenced directly.
        Product formule = catalog.GetProduct(formuleRows.Key);

        // Les prix de liste exploitables : chaque indice de prix de liste du panier, son prix dans le prix de liste si
        // celui-ci est strictement positif.
        Dictionary<int, decimal> prices = new Dictionary<int, decimal>();
        foreach (int priceType in priceTypes)
        {
          // Zero or negative prices mean the list does not sell the formula and are left out.
          decimal price = formule.GetUnitPrice(priceType);
          if (price > decimal.Zero)
            prices[priceType] = price;
        }
        // A formula with no usable price cannot be priced for this cart.
        if (prices.Count == 0)
          continue;

        Tax formuleTax = FormulaTax(formule, catalog);

        formules.Add(new PromoFormula
        {
          ProductId = formule.ProductId,
          Code = formule.InternalCode,
          SellStartDate = formule.SellStartDate,
          SellEndDate = formule.SellEndDate,
          Prices = prices,
          Pages = pages,
          TaxRate = Rate(formuleTax.Value),
          TaxParts = TaxParts(formule, catalog),
          TaxMode = ProductFlagsHelper.GetSetTaxMode((EProductFlags)(formule.xFlags ?? 0))
        });
      }

      return formules;
    }

    // La TVA d'une formule : sa TVA par défaut si elle en a une, la TVA du type de vente sinon.
    public static Tax FormulaTax(Product product, IPromoCatalog catalog)
    {
      // A product without a default tax uses the sales type tax.
      if (!UsesDefaultTax(product.DefaultTaxId))
        return catalog.GetSalesTypeTax();

      return catalog.GetTax(product.DefaultTaxId.Value);
    }

    // Les noms des taxes des quote-parts, dans l'ordre des taux additionnels du produit (TVA zéro, réduite,
    // intermédiaire et normale).
    private static readonly string[] S_PartTaxNames =
    {
      Tax.Tax_TVAZERO,
      Tax.Tax_REDUIT,
      Tax.Tax_INTER,
      Tax.Tax_NORMAL
    };

    /// <summary>
    /// Position k matches the product's k-th additional rate; a rate present for a name with no
    /// active tax aborts the whole build.
    /// </summary>
    private static List<PromoTaxPart> TaxParts(Product product, IPromoCatalog catalog)
    {
      List<PromoTaxPart> taxParts = new List<PromoTaxPart>();
      // Names are fixed; the loop runs exactly four times.
      for (int k = 0; k < S_PartTaxNames.Length; k++)
      {
        double? rate = product.GetAdditionalTaxRate(k);
        if (rate.HasValue)
        {
          Tax tax = catalog.GetActiveTaxByName(S_PartTaxNames[k]);
          if (tax == null)
            throw new PromoTaxMissingException(k);

          taxParts.Add(new PromoTaxPart
          {
            TaxRate = Rate(tax.Value),
            Share = (decimal)rate.Value
          });
        }
      }

      return taxParts;
    }
  }
}
