using System.Collections.Generic;

namespace Brimera.Objects.Promotions
{
  // La requête de calcul des promotions : la liste des lignes panier, les formules
  // disponibles et le budget de noeuds exploré.
  // NodeBudget : le nombre maximal de noeuds que la recherche peut explorer.
  public sealed class PromoComputationRequest
  {
    // La date de la commande.
    public System.DateTime OrderDate { get; set; }

    // Ce panier : les lignes que la recherche peut distribuer dans les formules.
    public IList<PromoCartLine> Lines { get; set; } = new List<PromoCartLine>();

    // Ces formules : celles compatibles avec le panier.
    public IList<PromoFormula> Formulas { get; set; } = new List<PromoFormula>();

    // TaxMode : les taxes du panier sont soit proratisées, soit calculées sur la formule réelle.
    public PromoTaxMode TaxMode { get; set; }

    /// <summary>
    /// Upper bound on search nodes; the result reports how many were explored and whether the
    /// search finished, so a lower budget can trade optimality for time.
    /// </summary>
    public int NodeBudget { get; set; } = 2000;
  }

  // Une ligne panier du point de vue du calcul promotion : ses quantités, son prix sélectionné et la majoration
  // exigée par la formule.
  public sealed class PromoCartLine
  {
    /// <summary>
    /// Identifier copied from the ticket line, kept so an instance item can be traced back to it.
    /// </summary>
    public string LineId { get; set; }

    public System.Guid ProductId { get; set; }

    public string ProductCode { get; set; }

    /// <summary>
    /// Converted from the ticket's double quantity; eligible lines always carry at least one unit.
    /// </summary>
    public decimal Quantity { get; set; }

    /// <summary>
    /// Price list index of the line; only indexes present in the cart are looked up on formulas.
    /// </summary>
    public int PriceType { get; set; }

    /// <summary>
    /// Always strictly positive for lines built from eligible ticket lines.
    /// </summary>
    public decimal UnitPrice { get; set; }

    // Le montant ajouté à chaque unité de la ligne (SetUnitSellPrice).
    public decimal SupplementPrice { get; set; }

    // Le taux du tax du produit de la ligne.
    public decimal TaxRate { get; set; }
  }

  // Une formule promotionnelle exploitable par la recherche.
  public sealed class PromoFormula
  {
    /// <summary>
    /// Product of the formula itself, not of its pages.
    /// </summary>
    public System.Guid ProductId { get; set; }

    /// <summary>
    /// Taken from the formula product's InternalCode.
    /// </summary>
    public string Code { get; set; }

    // Le prix de chaque prix de liste du produit : seuls les prix de liste positifs sont exploitables.
    public IDictionary<int, decimal> Prices { get; set; } = new Dictionary<int, decimal>();

    // La date à partir de laquelle la formule est vendue.
    public System.DateTime? SellStartDate { get; set; }

    // La date jusqu'à laquelle la formule est vendue.
    public System.DateTime? SellEndDate { get; set; }

    // Les pages de la formule : au moins un produit de chaque page doit être présent dans le panier.
    public IList<PromoFormulaPage> Pages { get; set; } = new List<PromoFormulaPage>();

    // Le taux de tax du produit de la formule.
    public decimal TaxRate { get; set; }

    // Les quote-parts de tax de la formule.
    public IList<PromoTaxPart> TaxParts { get; set; } = new List<PromoTaxPart>();

    // Le mode de tax du produit de la formule.
    public PromoTaxMode? TaxMode { get; set; }
  }

  // Une page de formule : les produits parmi lesquels les lignes du panier peuvent être prises pour cette page.
  public sealed class PromoFormulaPage
  {
    /// <summary>
    /// Distinct product ids of one page; the builder keeps a formula only when each page lists at
    /// least one cart product.
    /// </summary>
    public IList<System.Guid> ProductIds { get; set; } = new List<System.Guid>();
  }

  // Une décomposition de la tax de la formule : un taux et la proportion que représente ce taux dans la tax globale de
  // la formule.
  public sealed class PromoTaxPart
  {
    /// <summary>
    /// Rate of the named tax, rounded to six decimals.
    /// </summary>
    public decimal TaxRate { get; set; }

    /// <summary>
    /// Proportion of the formula tax at this rate, copied from the product's additional rate for
    /// that position.
    /// </summary>
    public decimal Share { get; set; }
  }

  // Le résultat du calcul des promotions : les instances de formule retenues, les totaux du panier et l'état de la
  // recherche.
  public sealed class PromoComputationResult
  {
    /// <summary>
    /// Formula instances kept by the best partition found.
    /// </summary>
    public IList<PromoInstance> Instances { get; internal set; }

    public decimal BasketAmount { get; internal set; }

    public decimal TotalPrice { get; internal set; }

    public decimal TotalGain { get; internal set; }

    /// <summary>
    /// Only meaningful together with ExploredNodes and the request's NodeBudget.
    /// </summary>
    public bool IsOptimal { get; internal set; }

    public int ExploredNodes { get; internal set; }
  }

  // Une instance de formule utilisée par la meilleure partition : la formule, l'indice de son prix de liste et les
  // totaux la concernant.
  public sealed class PromoInstance
  {
    /// <summary>
    /// Formula shared with the request, not a copy.
    /// </summary>
    public PromoFormula Formula { get; internal set; }

    // Le prix du produit de la formule.
    public decimal FormulaPrice { get; internal set; }

    // L'indice de prix de liste du produit de la formule sur lequel se calcule l'instance.
    public int PriceType { get; internal set; }

    // Le prix des lignes de l'instance dans son prix de liste d'origine.
    public decimal RegularAmount { get; internal set; }

    // Le prix payé pour les lignes de l'instance.
    public decimal Price { get; internal set; }

    // Le gain de l'instance.
    public decimal Gain { get; internal set; }

    // Les lignes de l'instance.
    public IList<PromoInstanceItem> Items { get; internal set; }

    // Les taxes de l'instance.
    public IList<PromoTaxAmount> TaxAmounts { get; internal set; }

    // Le mode de tax de l'instance.
    public PromoTaxMode TaxMode { get; internal set; }
  }

  // Une ligne du panier d'une instance de formule : l'indice de la page de la formule qui la contient et la ligne.
  public sealed class PromoInstanceItem
  {
    /// <summary>
    /// Index into Formula.Pages, in page order.
    /// </summary>
    public int PageIndex { get; internal set; }

    public PromoCartLine Line { get; internal set; }
  }

  // Les taxes d'une instance de formule pour un taux : la part au prix régulier (RegularAmount), celle au prix après
  // promotion (Amount) et la remise (Discount).
  public sealed class PromoTaxAmount
  {
    /// <summary>
    /// One entry per rate, so amounts for a rate can be summed across instances.
    /// </summary>
    public decimal TaxRate { get; internal set; }

    public decimal RegularAmount { get; internal set; }

    public decimal Amount { get; internal set; }

    /// <summary>
    /// Part of RegularAmount removed by the promotion at this rate.
    /// </summary>
    public decimal Discount { get; internal set; }
  }
}
