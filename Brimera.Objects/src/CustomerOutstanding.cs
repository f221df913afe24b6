using System;
using System.Runtime.Serialization;

namespace Brimera.Objects
{
  // Solde à facturer + plafond d'encours client.
  [DataContract]
  public class CustomerOutstanding
  {
    [DataMember]
    public Guid CustomerId { get; set; }

    // null = pas de plafond propre au client.
    [DataMember]
    public decimal? OwnLimit { get; set; }

    [DataMember]
    public decimal ToBill { get; set; }

    // Inconnu → le défaut fourni (null si vraiment aucun).
    public decimal? EffectiveLimit(decimal? defaultLimit)
    {
      return this.OwnLimit.HasValue ? this.OwnLimit : defaultLimit;
    }
  }
}
