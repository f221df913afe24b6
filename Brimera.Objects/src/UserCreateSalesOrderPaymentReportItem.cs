/*
 * Report section for the payments a user owns. It pairs its own title with a payment report
 * created under a fixed owner-oriented heading.
 */
using Brimera.ApplicationObjects;
using System.Runtime.Serialization;

namespace Brimera.Objects;

[DataContract]
public class UserCreateSalesOrderPaymentReportItem : ReportItem
{
    /// <summary>
    /// Constructeur sans parametre paur le deserializer
    /// </summary>
    public UserCreateSalesOrderPaymentReportItem() { }
    public UserCreateSalesOrderPaymentReportItem(string title) { Title = title; }

    /// <summary>
    /// Titre de l'affichage dans l'UI
    /// </summary>
    [DataMember]
    public string Title { get; set; }

    #region Payment Types
    /// <summary>
    /// Differs from the cash-in section only in these default labels; the flattening below works
    /// the same way.
    /// </summary>
    [DataMember]
    public PaymentReportItem CashIn { get; set; } = new() { Title = "REGLEMENTS PROPRIETAIRES" , Description = "CEUX DONT L'UTILISATEUR EST PROPRIETAIRE"};
    #endregion Payment Types

    #region Methods
    /// <summary>
    /// Returns this item first, then the CashIn items. CashIn is used without a null check.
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
