/*
 * Data-contract record of totals per Jour, Machine, Devise, Categorie and Type. It holds an int
 * Sequence, whole-number totals, a transaction count, a VentilationTVA string and a signature
 * pair, none of which is computed here.
 */
using System;
using System.Runtime.Serialization;

namespace Brimera.Objects
{
    [DataContract]
    public class GrandCumulTransaction
    {
        [DataMember]
        public string Jour { get; set; }

        [DataMember]
        public string Machine { get; set; }

        [DataMember]
        public string Devise { get; set; }

        [DataMember]
        public string Categorie { get; set; }

        [DataMember]
        public string Type { get; set; }

        [DataMember]
        public int Sequence { get; set; }

        /// <summary>
        /// TotalHT and TotalTVA are long, whereas the amounts elsewhere in these types are decimal.
        /// Assigning a decimal needs an explicit cast, which truncates toward zero, so 12.99m
        /// becomes 12.
        /// </summary>
        [DataMember]
        public long TotalHT { get; set; }

        [DataMember]
        public long TotalTVA { get; set; }

        [DataMember]
        public int NbTransactions { get; set; }

        [DataMember]
        public string VentilationTVA { get; set; }

        [DataMember]
        public string SignaturePrecedente { get; set; }

        [DataMember]
        public string Signature { get; set; }
    }
}
