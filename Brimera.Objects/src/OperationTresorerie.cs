using System;
using System.Runtime.Serialization;

namespace Brimera.Objects
{
    /// <summary>
    /// A treasury operation of the fiscal archive (credit note, advance, gift card, customer
    /// account, to be billed), signed and chained like the other archive records.
    /// </summary>
    [DataContract]
    public class OperationTresorerie
    {
        [DataMember] public string Identifiant { get; set; }
        [DataMember] public string GDH { get; set; }
        [DataMember] public string Numero_document { get; set; }
        [DataMember] public string Numero_operation { get; set; }
        [DataMember] public string Type_operation { get; set; }
        [DataMember] public decimal Montant { get; set; }
        /// <summary>Running total of the operations of this type, carried on across periods.</summary>
        [DataMember] public decimal CumulPerpetuel { get; set; }
        [DataMember] public string Info { get; set; }
        [DataMember] public string Code_vendeur { get; set; }
        [DataMember] public string Code_caisse { get; set; }
        [DataMember] public string Report_signature { get; set; }
        [DataMember] public string Signature { get; set; }
    }

    /// <summary>An event of the till's event log (JET) as the fiscal archive exports it.</summary>
    [DataContract]
    public class PosMachineEvent
    {
        [DataMember] public long Position { get; set; }
        [DataMember] public string OperationCode { get; set; }
        [DataMember] public string Description { get; set; }
        [DataMember] public string UserLogin { get; set; }
        [DataMember] public DateTime OperationDate { get; set; }
        [DataMember] public string ContextualData { get; set; }
        [DataMember] public string DigitalSignature { get; set; }
    }
}
