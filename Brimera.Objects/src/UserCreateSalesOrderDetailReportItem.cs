/*
 * Report section for the items a user ordered. It wraps one sales detail report that is created
 * with its own title and description, and flattens both for output.
 */
using Brimera.ApplicationObjects;
using System.Runtime.Serialization;

namespace Brimera.Objects;

[DataContract]
public class UserCreateSalesOrderDetailReportItem : ReportItem
{
    /// <summary>
    /// Constructeur sans parametre paur le deserializer
    /// </summary>
    public UserCreateSalesOrderDetailReportItem() { }
    public UserCreateSalesOrderDetailReportItem(string title) { Title = title; }

    /// <summary>
    /// Titre de l'affichage dans l'UI
    /// </summary>
    [DataMember]
    public string Title { get; set; }

    #region Order Details
    [DataMember]
    public SalesDetailReportItem OrderDetails { get; set; } = new() { Title = "ARTICLES COMMANDES", Description = "LES ARTICLES QUE L'UTILISATEUR A TAPE" };
    #endregion Order Details

    #region Methods
    public override IEnumerable<ReportItem> ToSingleReportItems()
    {
        var items = new List<ReportItem>();
        items.Add(this);
        // Added after this item, so the header comes before its details. Setting OrderDetails to
        // null would make this call throw.
        items.AddRange(OrderDetails.ToSingleReportItems());
        return items;
    }
    #endregion
}
