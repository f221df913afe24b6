using Brimera.ApplicationObjects;
using System.Runtime.Serialization;

namespace Brimera.Objects;

[DataContract]
public class UserCreateSalesOrderReportItem : ReportItem
{
    /// <summary>
    /// Constructeur sans parametre paur le deserializer
    /// </summary>
    public UserCreateSalesOrderReportItem() : this(null) { }

    /// <summary>
    /// Constructeur en specifiant uniquement le titre
    /// </summary>
    /// <param name="title"></param>
    public UserCreateSalesOrderReportItem(string title)
    {
        Title = title;
        Description = "LES TICKETS QUE L'UTILISATEUR A CREE";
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
    /// Each total takes the currency symbol current at creation.
    /// </summary>
    [DataMember]
    public NameValueLineReportItem TotalClosed { get; set; } = new() { Name = "CA TICKETS CLOTURES", Unity = SystemConfig.CurrencySymbol };
    [DataMember]
    public NameValueLineReportItem TotalPending { get; set; } = new() { Name = "CA TICKETS EN COURS", Unity = SystemConfig.CurrencySymbol };
    [DataMember]
    public NameValueLineReportItem TotalValue { get; set; } = new() { Name = "CA TOTAL", Unity = SystemConfig.CurrencySymbol };
    #endregion Updated Totals
}
