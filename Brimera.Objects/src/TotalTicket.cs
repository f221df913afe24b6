/*
 * Data-contract record of one numbered total line carrying a Code_TVA: HT total, rate, tax amount,
 * remise total, the optional service fields and the TTC total. Taux_TVA is decimal here but double
 * on LigneTicket, so copying a line's rate into this record needs an explicit cast. None of the
 * amounts is computed or cross-checked here.
 */
using System.Runtime.Serialization;

namespace Brimera.Objects
{
    [DataContract]
    public class TotalTicket
    {
        [DataMember]
        public string Identifiant { get; set; }

        [DataMember]
        public string Numero_document { get; set; }

        [DataMember]
        public int Numero_ligne { get; set; }

        [DataMember]
        public decimal Total_HT { get; set; }

        [DataMember]
        public string Code_TVA { get; set; }

        [DataMember]
        public decimal Taux_TVA { get; set; }

        [DataMember]
        public decimal Montant_TVA { get; set; }

        [DataMember]
        public decimal Total_remise { get; set; }

        [DataMember]
        public decimal? Taux_service { get; set; }

        [DataMember]
        public string Mode_calcul_service { get; set; }

        [DataMember]
        public decimal? Montant_service { get; set; }

        [DataMember]
        public decimal Total_TTC { get; set; }
    }
}
