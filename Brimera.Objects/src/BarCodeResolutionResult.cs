using System;

namespace Brimera.Objects
{
  /// <summary>
  /// Nature du résultat de la résolution d'un code barre scanné.
  /// </summary>
  public enum EBarCodeResolutionKind
  {
    /// <summary>Aucun produit à ajouter : le code est trop court ou vide.</summary>
    Ignored,
    /// <summary>Le code est un produit à ajouter au ticket (avec quantité et prix si connu).</summary>
    Product,
    /// <summary>Le code désigne un autre élément que du produit (client, option client).</summary>
    NotAProduct,
    /// <summary>Le code ne peut être accepté : code, produit, prix ou poids inconnu.</summary>
    Refused,
    // Names the till's scan handling gives: nothing to add, a product, another element, a code refused.
    NoResolution = Ignored,
    ProductFound = Product,
    NonProduct = NotAProduct,
    Unknown = Refused,
  }

  /// <summary>
  /// Nature d'un code barre reconnu mais qui n'est pas un produit.
  /// </summary>
  public enum EBarCodeNonProductKind
  {
    /// <summary>Carte de fidélité client.</summary>
    Customer,
    /// <summary>Option client.</summary>
    CustomerOption,
    // The name the till gives to a scanned customer option (a reward).
    Reward = CustomerOption,
  }

  /// <summary>
  /// Résultat de l'interprétation d'un code barre scanné au point de vente.
  /// </summary>
  public class BarCodeResolution
  {
    public EBarCodeResolutionKind Kind { get; set; }
    public Product Product { get; set; }
    /// <summary>
    /// A null value means no price was read from the code, so the caller uses its own pricing.
    /// </summary>
    public decimal? UnitPrice { get; set; }
    /// <summary>
    /// This is set only when the scan matched a combination barcode.
    /// </summary>
    public Guid? ProductConfigurationId { get; set; }
    public string Message { get; set; }
    /// <summary>
    /// This is meaningful only when Kind is NotAProduct. Otherwise it keeps its default value,
    /// Customer.
    /// </summary>
    public EBarCodeNonProductKind NonProductKind { get; set; }
    public bool IsUnknownCode { get; set; }
    public bool IsDirectMatch { get; set; }
    /// <summary>
    /// This is filled only when a price label names an internal code that is not in the catalog.
    /// </summary>
    public string ProductCodeToCreate { get; set; }

    public static BarCodeResolution Refuse(string message)
    {
      // Refusals keep the default quantity of 1 and carry no product.
      return new BarCodeResolution { Kind = EBarCodeResolutionKind.Refused, Message = message };
    }

    /// <summary>
    /// This defaults to one unit. Only weight labels replace it, with kilograms.
    /// </summary>
    public double Qty { get; set; } = 1d;
  }

  /// <summary>
  /// Messages de la caisse en français et en anglais.
  /// </summary>
  public static class BilingualMessages
  {
    /// <summary>
    /// The array is handed out as it is, not copied, so changes made by callers affect French().
    /// </summary>
    public static string[] Known { get { return S_Known; } }
    /// <summary>
    /// A null or empty message is returned as it is.
    /// </summary>
    public static string French(string message)
    {
      if (string.IsNullOrEmpty(message))
        return message;

      foreach (var bilingual in S_Known)
      {
        // An exact known message is reduced to its French first line.
        if (message == bilingual)
          return FirstLine(bilingual);
        // A known message followed by more text keeps that text. For example, "FR\nEN\ndetail"
        // becomes "FR\ndetail".
        if (message.StartsWith(bilingual + "\n", StringComparison.Ordinal))
          return FirstLine(bilingual) + message.Substring(bilingual.Length);
      }

      // Unknown messages are returned unchanged, including messages that are already French-only.
      return message;
    }
    /// <summary>
    /// Each entry is French text, a newline, then English text. French() depends on exactly this
    /// two-line form.
    /// </summary>
    private static readonly string[] S_Known = new[]
    {
      "UN ACOMPTE A ÉTÉ ENCAISSÉ : LE CLIENT EST CONSERVÉ\nA DEPOSIT WAS RECEIVED: THE CUSTOMER IS KEPT",
      "UNE CARTE CADEAU SE PAIE IMMÉDIATEMENT\nA GIFT CARD MUST BE PAID FOR AT ONCE",
      "UN TICKET QUI PORTE UNE CARTE CADEAU NE SE FACTURE PAS\nA TICKET WITH A GIFT CARD CANNOT BE INVOICED",
      "UN DEVIS SANS ARTICLE NE PEUT PAS ÊTRE ÉMIS : AJOUTEZ UN ARTICLE OU ANNULEZ LE DEVIS.\nA QUOTE WITHOUT ANY ITEM CANNOT BE ISSUED: ADD AN ITEM OR CANCEL THE QUOTE.",
      "UN DEVIS SANS ARTICLE NE PEUT PAS ÊTRE ACCEPTÉ : AJOUTEZ UN ARTICLE OU ANNULEZ LE DEVIS.\nA QUOTE WITHOUT ANY ITEM CANNOT BE ACCEPTED: ADD AN ITEM OR CANCEL THE QUOTE.",
      "UNE FACTURE SANS ARTICLE N'EST PAS POSSIBLE.\nAN INVOICE WITHOUT ANY ITEM IS NOT ALLOWED.",
      "ARTICLE HORS CA : À RÉGLER AU COMPTANT, SANS FACTURE\nOFF-SALES ITEM: PAY IN FULL AT ONCE, NO INVOICE",
      "METTRE LE HORS CA SUR UN TICKET À PART\nPUT OFF-SALES ITEMS ON A SEPARATE TICKET",
      "AUCUN ARTICLE REMISABLE SUR LE TICKET\nNO ITEM ON THE TICKET CAN BE DISCOUNTED",
      "IMPOSSIBLE SUR ARTICLE SANS PRIX\nNOT ALLOWED ON AN ITEM WITHOUT A PRICE",
      "IMPOSSIBLE SUR ARTICLE OFFERT\nNOT ALLOWED ON A FREE ITEM",
      "REMISE SUPÉRIEURE AU PRIX DE LA LIGNE\nDISCOUNT ABOVE THE PRICE OF THE LINE",
      "TRANSFORMATION IMPOSSIBLE : VENTE DÉJÀ ENREGISTRÉE.\nNOT ALLOWED: THE SALE HAS ALREADY BEEN SAVED.",
      "TRANSFORMATION IMPOSSIBLE : ARTICLES PARTIS EN PRÉPARATION.\nNOT ALLOWED: ITEMS HAVE BEEN SENT TO PREPARATION.",
      "TRANSFORMATION IMPOSSIBLE : NOTE DÉJÀ IMPRIMÉE.\nNOT ALLOWED: A BILL HAS BEEN PRINTED.",
    };
    private static string FirstLine(string bilingual)
    {
      // Only the text before the first newline is kept.
      return bilingual.Split('\n')[0];
    }
  }
}
