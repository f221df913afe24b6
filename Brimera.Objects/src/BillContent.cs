using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Brimera.Objects
{
  /// <summary>
  /// Ligne d'une note ; IsTicketHeader marque le ticket à l'origine des lignes suivantes.
  /// </summary>
  [DataContract]
  public class BillContentLine
  {
    [DataMember]
    public bool IsTicketHeader { get; set; }
    [DataMember]
    public string Receipt { get; set; }
    [DataMember]
    public DateTime Date { get; set; }
    /// <summary>
    /// The quantity is a double, so weighed items can carry fractional kilograms.
    /// </summary>
    [DataMember]
    public double Qty { get; set; }
    [DataMember]
    public string Name { get; set; }
    [DataMember]
    public bool IsOption { get; set; }
    [DataMember]
    public decimal UnitPrice { get; set; }
    [DataMember]
    public decimal Amount { get; set; }

    public BillContentLine()
    {
    }
  }

  /// <summary>
  /// Ligne TVA d'une note.
  /// </summary>
  [DataContract]
  public class BillTaxLine
  {
    [DataMember]
    public double Rate { get; set; }
    [DataMember]
    public decimal TotalDue { get; set; }
    [DataMember]
    public decimal Vat { get; set; }

    public BillTaxLine()
    {
    }
  }

  /// <summary>
  /// Contenu reconstitué d'une note : les lignes, les lignes de taxe, le montant HT,
  /// le nombre de tickets et les coordonnées du client.
  /// </summary>
  [DataContract]
  public class BillContent
  {
    [DataMember]
    public decimal TotalExcludingTax { get; set; }
    [DataMember]
    public int TicketCount { get; set; }
    /// <summary>
    /// This holds the customer's SIREN company identifier as printed on the bill.
    /// </summary>
    [DataMember]
    public string CustomerSiren { get; set; }
    [DataMember]
    public string CustomerAddress { get; set; }
    [DataMember]
    public List<BillContentLine> Lines { get; set; } = new List<BillContentLine>();
    [DataMember]
    public List<BillTaxLine> TaxLines { get; set; } = new List<BillTaxLine>();

    public BillContent()
    {
    }
  }
}
