using Brimera.ApplicationObjects;
using System.Runtime.Serialization;

namespace Brimera.Objects;

[DataContract]
public class UserCashInSalesOrderReportItem : ReportItem
{
    /// <summary>
    /// Constructeur sans parametre paur le deserializer
    /// </summary>
    public UserCashInSalesOrderReportItem() { }

    /// <summary>
    /// Constructeur en specifiant uniquement le titre
    /// </summary>
    /// <param name="title"></param>
    public UserCashInSalesOrderReportItem(string title)
    {
        Title = title;
        // Only this constructor sets the description; the parameterless one leaves it null.
        Description = "LES TICKETS QUE L'UTILISATEUR A CLOTURE";
    }

    /// <summary>
    /// Titre de l'affichage dans l'UI
    /// </summary>
    [DataMember]
    public string Title { get; set; }

    /// <summary>
    /// Description du rapport
    /// </summary>
    [DataMember]
    public string Description { get; set; }

    #region Updated Totals
    /// <summary>
    /// The currency symbol is read from SystemConfig when the object is created.
    /// </summary>
    [DataMember]
    public NameValueLineReportItem TotalClosed { get; set; } = new() { Name = "CA TICKETS CLOTURES", Unity = SystemConfig.CurrencySymbol };
    #endregion Updated Totals
}
