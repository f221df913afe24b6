/*
 * Report section that groups the payment lines a user cashed in. It totals quantity and value
 * across all payment types and flattens itself and its children for report output.
 */
using Brimera.ApplicationObjects;
using System.Runtime.Serialization;

namespace Brimera.Objects;

/// <summary>
/// Liste des règlements tickets tapés et encaissés par l'utilisateur 
/// </summary>
[DataContract]
public class UserCashInSalesOrderPaymentListReportItem : ReportItem
{
    public UserCashInSalesOrderPaymentListReportItem() { }
    public UserCashInSalesOrderPaymentListReportItem(string title) { Title = title; }

    /// <summary>
    /// Titre de l'affichage dans l'UI
    /// </summary>
    [DataMember]
    public string Title { get; set; }

    /// <summary>
    /// Description optionnelle de la section pour expliquer le calcul.
    /// </summary>
    [DataMember]
    public string Description { get; set; }

    #region Payment Types
    [DataMember]
    public SalesOrderPaymentLineReportItem[] Types { get; set; }

    /// <summary>
    /// Adds up each type's TotalQty. A null or empty Types gives 0; two types with quantities 3 and
    /// 2 give 5.
    /// </summary>
    public int TotalQty
    {
        get
        {
            var result = 0;
            if (Types is not null && Types.Length > 0)
            {
                foreach (var type in Types)
                    result += type.TotalQty;
            }
            return result;
        }
    }

    /// <summary>
    /// Walks the same list as TotalQty but adds each line's Total, starting from 0m.
    /// </summary>
    public decimal TotalValue
    {
        get
        {
            var result = 0m;
            if (Types is not null && Types.Length > 0)
            {
                foreach (var type in Types)
                    result += type.Total;
            }
            return result;
        }
    }
    #endregion Payment Types

    #region Methods
    /// <summary>
    /// Flattens the tree: this item comes first, then each type's own items in array order. A null
    /// Types yields only this item.
    /// </summary>
    public override IEnumerable<ReportItem> ToSingleReportItems()
    {
        var items = new List<ReportItem>();
        items.Add(this);
        if (Types is not null)
        {
            foreach (var type in Types)
            {
                items.AddRange(type.ToSingleReportItems());
            }
        }
        return items;
    }
    #endregion
}
