/*
 * Data-contract record keyed by Jour, Machine, Devise and Type, with an int Sequence, a
 * VentilationTVA string and the SignaturePrecedente/Signature pair. It matches
 * GrandCumulTransaction without Categorie, the totals and the transaction count. Neither signature
 * is computed or checked here.
 */
using System;
using System.Runtime.Serialization;

namespace Brimera.Objects
{
    [DataContract]
    public class GrandCumulPaiement
    {
        [DataMember]
        public string Jour { get; set; }

        [DataMember]
        public string Machine { get; set; }

        [DataMember]
        public string Devise { get; set; }


        [DataMember]
        public string Type { get; set; }

        [DataMember]
        public int Sequence { get; set; }
        
        [DataMember]
        public string VentilationTVA { get; set; }

        [DataMember]
        public string SignaturePrecedente { get; set; }

        [DataMember]
        public string Signature { get; set; }
    }
}
