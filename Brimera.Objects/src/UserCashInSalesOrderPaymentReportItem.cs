/*
 * Report section for the payments a user cashed in. It wraps a single payment report that already
 * has a title and description, and flattens both for output.
 */
using Brimera.ApplicationObjects;
using System.Runtime.Serialization;

namespace Brimera.Objects;

[DataContract]
public class UserCashInSalesOrderPaymentReportItem : ReportItem
{
    /// <summary>
    /// Constructeur sans parametre paur le deserializer
    /// </summary>
    public UserCashInSalesOrderPaymentReportItem() { }
    public UserCashInSalesOrderPaymentReportItem(string title) { Title = title; }

    /// <summary>
    /// Titre de l'affichage dans l'UI
    /// </summary>
    [DataMember]
    public string Title { get; set; }

    #region Payment Types
    [DataMember]
    public PaymentReportItem CashIn { get; set; } = new() { Title = "REGLEMENTS ENCAISSES" , Description = "CEUX QUE L'UTILISATEUR A TAPE"};
    #endregion Payment Types

    #region Methods
    /// <summary>
    /// Puts this item before the CashIn items. CashIn is dereferenced without a check, so setting
    /// it to null would make this throw.
    /// </summary>
    public override IEnumerable<ReportItem> ToSingleReportItems()
    {
        var items = new List<ReportItem>();
        items.Add(this);
        items.AddRange(CashIn.ToSingleReportItems());
        return items;
    }
    #endregion
}
