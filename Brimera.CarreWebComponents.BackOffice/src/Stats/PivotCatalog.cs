/*
 * Defines the pivot field catalog for seven sales-analysis datasets and the injectable limits that
 * restrict their use. Each PivotDataSet pairs a raw PivotSource with an optional aggregated one,
 * and carries a Request delegate that switches on the matching flags of an ExportLineDataFilter so
 * that the right lines get loaded. Callers list the sets with Available according to the raw
 * right, resolve one by key with Find, then choose raw or aggregated fields with Source. Field
 * label keys default to the field key prefixed with "Pv_".
 */
using Brimera.Objects.Analysis;

namespace Brimera.CarreWebComponents.BackOffice.Stats;

/// <summary>Un jeu de champs Pivottables, raw et/ou agrégé.</summary>
public sealed record PivotDataSet(
  string Key,
  string LabelKey,
  PivotSource Raw,
  PivotSource? Aggregated,
  Action<Brimera.Objects.ExportLineDataFilter> Request)
{
  /// <summary>
  /// Aggregated is returned only when raw is false and an aggregated source exists, and Raw is
  /// returned in every other case. For example, "annulations" has no aggregated source, so
  /// Source(false) still yields its raw source. Available hides such sets when the raw right is
  /// missing.
  /// </summary>
  public PivotSource Source(bool raw) => !raw && Aggregated != null ? Aggregated : Raw;
}

/// <summary>
/// Abstraction des limites Pivottables, injectée. La bibliothèque reste agnostique.
/// <see cref="DefaultStatsPivotLimits"/> = permissif pour les hôtes non Pos.
/// </summary>
public interface IStatsPivotLimits
{
  /// <summary>Plafond de jours.</summary>
  int MaxDays { get; }
  /// <summary>Les champs bruts (lignes détaillées) sont-ils permis ?</summary>
  bool RawAllowed { get; }
  /// <summary>Les plafonds longs de la version web (366 j / 500k lignes) sont-ils permis ?</summary>
  /// <remarks>Défaut interface <c>false</c> : une nouvelle impl doit opter explicitement.</remarks>
  bool LongPeriodsAllowed => false;
  /// <summary>Plafond de lignes Pivottables, version web : 500 000.</summary>
  int MaxLongRows => 500000;
}

/// <summary>Impl par défaut (les hôtes non Pos de la bibliothèque) : aucune limite réduite.</summary>
public sealed class DefaultStatsPivotLimits : IStatsPivotLimits
{
  /// <summary>
  /// The day cap is the short PivotCatalog.DefaultMaxDays (31), not LongMaxDays (366). The longer
  /// periods are enabled separately through LongPeriodsAllowed below.
  /// </summary>
  public int MaxDays => PivotCatalog.DefaultMaxDays;
  /// <summary>
  /// Raw is always permitted here, so Available(true) returns all seven sets, including the four
  /// that have no aggregated source.
  /// </summary>
  public bool RawAllowed => true;
  /// <summary>
  /// Overrides the interface default of false. MaxLongRows is not overridden, so the interface
  /// default of 500000 applies. As a default interface member, it can only be reached through an
  /// IStatsPivotLimits reference, not through a variable typed as this class.
  /// </summary>
  public bool LongPeriodsAllowed => true;
}

/// <summary>
/// Champs Pivottables des 7 exportLineData d'analyse.
/// Ensembles RAW + AGRÉGÉ : l'agrégé n'existe que pour certains jeux et ne porte qu'un jeu
/// réduit de colonnes. Libellés des champs par clé (Pv_*).
/// </summary>
public static class PivotCatalog
{
  /// <summary>Plafond de jours Pivottables par défaut.</summary>
  public const int DefaultMaxDays = 31;

  /// <summary>Plafond de jours, version web : une année.</summary>
  public const int LongMaxDays = 366;

  /// <summary>Plafond de lignes Pivottables, version web.</summary>
  public const int DefaultMaxLongRows = 500000;

  /// <summary>
  /// Synthetic count measure key, present in every source of the catalog under a set-specific label
  /// such as Pv_CountLines or Pv_CountTickets. IsMonetary treats it as non-monetary, along with the
  /// quantity and guest-count keys.
  /// </summary>
  public const string Count = "__nombre";
  /// <summary>
  /// Synthetic measure key used only by the "controle-caisse" set. Because it goes through F(key),
  /// its label key becomes "Pv___ecart".
  /// </summary>
  public const string Ecart = "__ecart";
  /// <summary>
  /// Per-type variant of Ecart, also used only in "controle-caisse", with the derived label key
  /// "Pv___ecartType".
  /// </summary>
  public const string EcartParType = "__ecartType";

  /// <summary>
  /// Derives the label key by prefixing "Pv_". For example, F("Qty") gives label "Pv_Qty" and
  /// F("__jour") gives "Pv___jour".
  /// </summary>
  static PivotField F(string key) => new(key, $"Pv_{key}");
  /// <summary>
  /// Used when the same field key needs a different label. For example, "__nombre" becomes
  /// Pv_CountTickets for tickets, and "Value" becomes Pv_ControlValue for cash control.
  /// </summary>
  static PivotField F(string key, string labelKey) => new(key, labelKey);

  /// <summary>
  /// Matches Key by exact, case-sensitive string equality. An unknown or null key falls back to
  /// DataSets[0] ("articles"), so the result is never null. No rights check happens here, so a set
  /// that Available would hide is still returned when asked for by key.
  /// </summary>
  public static PivotDataSet Find(string key) => DataSets.FirstOrDefault(d => d.Key == key) ?? DataSets[0];

  /// <summary>Les valeurs de la mesure sont des devises ; le compte et les quantités, non.</summary>
  public static bool IsMonetary(string measureKey) => measureKey is not (Count or "Qty" or "QtyInfo" or "TotalGuestCount");

  /// <summary>Ensembles proposés selon les droits (un ensemble sans agrégé exige le droit raw).</summary>
  public static IEnumerable<PivotDataSet> Available(bool rawAllowed)
      => DataSets.Where(set => set.Aggregated is not null || rawAllowed);

  /// <summary>
  /// Order matters: the first entry is Find's fallback. Each entry gives the key, the set label
  /// key, the raw source, the aggregated source or null, and the filter request. Aggregated sources
  /// expose fewer fields; for example, "articles" aggregated has no __heure dimension, so grouping
  /// by hour needs raw. Only "articles", "tickets" and "paiements" have an aggregated source, so
  /// only these three stay available without the raw right. The raw sources of "annulations" and
  /// "sorties" declare Origins, which list the underlying line collections behind the __origine
  /// field.
  /// </summary>
  public static readonly IReadOnlyList<PivotDataSet> DataSets =
  [
    new("articles", "Pv_SetArticles",
        new PivotSource("SalesDetailLines",
            Dimensions: [F("Name"), F("Code"), F("ProductCategoryName"), F("ProductSubCategoryName"),
                   F("ProductFamily"), F("TaxRate"), F("__jour"), F("__jourSemaine"), F("__heure"),
                   F("SalesTypeName"), F("OrderUserLogin"), F("CreatePosMachineName"), F("SpecialOfferName")],
            Measures: [F("TotalDue"), F("TotalDueTaxExcluding"), F("TotalTaxAmount"), F("Qty"), F("TotalDiscountValue"),
                     F("__nombre", "Pv_CountLines")],
            Columns: [F("ClosedDate"), F("SalesOrderName"), F("Name"), F("Code"), F("ProductCategoryName"),
                      F("ProductSubCategoryName"), F("Qty"), F("UnitPrice"), F("TotalDue"), F("TotalDueTaxExcluding"),
                      F("TotalTaxAmount"), F("TaxRate"), F("TotalDiscountValue"), F("SpecialOfferName"),
                      F("SalesTypeName"), F("OrderUserLogin"), F("CreatePosMachineName")]),
            new PivotSource("DaySalesDetailLines",
                Dimensions: [F("Name"), F("Code"), F("ProductCategoryName"), F("ProductSubCategoryName"),
                       F("ProductFamily"), F("TaxRate"), F("__jour"), F("__jourSemaine")],
                Measures: [F("TotalDue"), F("Qty"), F("TotalDiscountValue"),
                         F("__nombre", "Pv_CountLines")],
                Columns: [F("ArchivedDate"), F("Code"), F("Name"), F("ProductCategoryName"), F("ProductSubCategoryName"),
                          F("TaxRate"), F("Qty"), F("TotalDiscountValue"), F("TotalDue"), F("UnitCostPriceTaxExcluding")]),
            f => f.WithSalesDetailLines = true),

    new("tickets", "Pv_SetTickets",
        new PivotSource("SalesHeaderLines",
            Dimensions: [F("__jour"), F("__jourSemaine"), F("__heure"), F("SalesTypeName"), F("OperationType"),
                   F("ClosedUserLogin"), F("ClosedPosMachineName"), F("Area"), F("Localisation"),
                   F("CustomerLogin"),
                   F("ReportNumber")],
            Measures: [F("TotalDue"), F("TotalTaxExcluded"), F("TotalTaxAmount"), F("TotalGuestCount"),
                     F("__nombre", "Pv_CountTickets")],
            Columns: [F("ClosedDate"), F("ReceiptNumber"), F("SalesOrderName"), F("SalesTypeName"), F("Area"),
                      F("Localisation"), F("CustomerLogin"), F("TotalGuestCount"),
                      F("TotalDue"), F("TotalTaxExcluded"), F("TotalTaxAmount"), F("ClosedUserLogin"),
                      F("ClosedPosMachineName"), F("ReportNumber")]),
            new PivotSource("DaySalesHeaderLines",
                Dimensions: [F("__jour"), F("__jourSemaine"), F("SalesTypeName"), F("OperationType"), F("Localisation")],
                Measures: [F("TotalDue"), F("SubTotal"), F("TotalGuestCount"),
                         F("__nombre", "Pv_CountLines")],
                Columns: [F("ArchivedDate"), F("SalesTypeName"), F("OperationType"), F("Localisation"),
                          F("TotalGuestCount"), F("SubTotal"), F("TotalDue")]),
            f => f.WithSalesHeaderLines = true),

    new("paiements", "Pv_SetPayments",
        new PivotSource("CashInSalesOrderLines",
            Dimensions: [F("PaymentType"), F("__jour"), F("__jourSemaine"), F("__heure"), F("SalesTypeName"),
                   F("CreateUserLogin"), F("CreatePosMachineName"), F("CustomerLogin"), F("OperationType")],
            Measures: [F("Value"), F("ValueCashIn"), F("TipValue"), F("__nombre", "Pv_CountPayments")],
            Columns: [F("CreateDate"), F("PaymentType"), F("Value"), F("ValueCashIn"), F("TipValue"), F("FinalExcessValue"),
                      F("SalesOrderName"), F("ReceiptNumber"), F("CustomerLogin"), F("IsGiftCard"), F("CreateUserLogin"),
                      F("CreatePosMachineName"), F("ReportNumber")]),
            new PivotSource("DayCashInSalesOrderLines",
                Dimensions: [F("PaymentType"), F("OperationType"), F("__jour"), F("__jourSemaine")],
                Measures: [F("Value"), F("ValueCashIn"), F("TipValue"), F("QtyInfo"),
                         F("__nombre", "Pv_CountLines")],
                Columns: [F("ArchivedDate"), F("PaymentType"), F("OperationType"), F("QtyInfo"),
                          F("ValueCashIn"), F("TipValue"), F("Value")]),
            f => f.WithCashInSalesOrderLines = true),

    new("annulations", "Pv_SetCancellations",
        new PivotSource("CancelledDetailLines",
            Dimensions: [F("__origine"), F("NegativeReason"), F("__jour"), F("__jourSemaine"), F("__heure"),
                   F("Name"), F("ProductCategoryName"), F("PaymentType"), F("SalesTypeName"),
                   F("__utilisateur"), F("__caisse")],
            Measures: [F("TotalDue"), F("Value"), F("Qty"), F("__nombre", "Pv_CountLines")],
            Columns: [F("__date"), F("__origine"), F("NegativeReason"), F("SalesOrderName"), F("Name"),
                      F("PaymentType"), F("Qty"), F("UnitPrice"), F("TotalDue"), F("Value"), F("SalesTypeName"),
                      F("__utilisateur"), F("__caisse")],
            Origins: [new("CancelledDetailLines", "Pv_OriginCancelledItem"),
                new("CancelledSalesDetailLines", "Pv_OriginCancelledTicket"),
                new("CancelledCashInSalesOrderLines", "Pv_OriginCancelledPayment"),
                new("NegativeSalesDetailLines", "Pv_OriginNegativeItem")]),
            null,
            f =>
            {
              // Four flags are set, one for each of the four Origins declared for this set. The
              // delegate only switches flags on in the given filter and clears none, so flags set
              // on that filter by other code remain set.
              f.WithCancelledDetail = true;
              f.WithCancelledDetailLine = true;
              f.WithCancelledCashInSalesOrderLines = true;
              // Negative sales lines are loaded with the cancellations, matching the last Origins
              // entry, labelled Pv_OriginNegativeItem.
              f.WithNegativeSalesDetailLines = true;
            }),

    new("cartes-cadeaux", "Pv_SetGiftCards",
        new PivotSource("GiftCardOperationLines",
            Dimensions: [F("__jour"), F("__jourSemaine"), F("DocumentType"), F("OperationType"),
                   F("ProductCategoryName"), F("Name"), F("UserLogin"), F("PosMachineName")],
            Measures: [F("ExtendValue"), F("__nombre", "Pv_CountLines")],
            Columns: [F("BeginDate"), F("DocumentType"), F("OperationType"), F("ReceiptNumber"),
                      F("Name"), F("ProductCategoryName"), F("ExtendBarCode"), F("ExtendValue"),
                      F("ExtendStatus"), F("ExtendEndDate"), F("UserLogin"), F("PosMachineName")]),
            null,
            f => f.WithGiftCardOperationLines = true),

    new("sorties", "Pv_SetCashOut",
        new PivotSource("CashDrawerOutLines",
            Dimensions: [F("__origine"), F("__jour"), F("__jourSemaine"), F("Category"), F("Type"),
                   F("CashDrawerCode"), F("CreateUserLogin"), F("CreatePosMachineName"),
                   F("IsCanceled")],
            Measures: [F("Value"), F("__nombre", "Pv_CountLines")],
            Columns: [F("CreateDate"), F("__origine"), F("CashDrawerCode"), F("Category"), F("Type"),
                      F("Comment"), F("Value"), F("CreateUserLogin"), F("CreatePosMachineName"), F("IsCanceled")],
            Origins: [new("CashDrawerOutLines", "Pv_OriginDrawerOut"),
                      new("CashBookOutLines", "Pv_OriginCashBookOut")]),
            null,
            f => { f.WithCashDrawerOutLines = true; f.WithCashBookOutLines = true; }),

    new("controle-caisse", "Pv_SetCashControl",
        new PivotSource("CashInCashControlLines",
            Dimensions: [F("__jour"), F("__jourSemaine"), F("PaymentType"), F("CreateUserLogin"),
                   F("CreatePosMachineName"),
                   F("ReportNumber")],
            Measures: [F("OriginalValue"), F("ReportValue"), F("Value", "Pv_ControlValue"), F(Ecart), F(EcartParType), F("__nombre", "Pv_CountLines")],
            Columns: [F("ArchivedDate"), F("ReportNumber"), F("PaymentType"), F("OriginalValue"), F("ReportValue"),
                      F("Value", "Pv_ControlValue"), F("CreateUserLogin"), F("CreatePosMachineName")]),
            null,
            f => f.WithCashInCashControlLines = true)
  ];
}
