using System;
using System.Runtime.Serialization;

namespace Brimera.Objects
{
  // Demande de reconstitution du contenu d'une note (de ses lignes et de ses taxes).
  [DataContract]
  public class BillContentRequest
  {
    // La note à reconstituer, lorsqu'on la vise directement.
    [DataMember]
    public Guid SalesOrderId { get; set; }

    // Année et mois de la note archivée visée, lorsqu'ils sont renseignés.
    [DataMember]
    public int? ArchiveYear { get; set; }
    /// <summary>
    /// This is used together with ArchiveYear to locate an archived bill.
    /// </summary>
    [DataMember]
    public int? ArchiveMonth { get; set; }

    // Le client tel qu'il figure sur la note.
    [DataMember]
    public Guid? CustomerId { get; set; }

    // Lorsqu'il est vrai, la note mensuelle du client est demandée.
    [DataMember]
    public bool IsMonthly { get; set; }

    public BillContentRequest()
    {
    }
  }
}
