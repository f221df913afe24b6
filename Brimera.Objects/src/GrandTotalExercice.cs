/*
 * Serializable grand total record for the period from Date_debut to Date_fin, holding cumulative
 * totals, signatures, an index and flush and archive state.
 */
using System;
using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace Brimera.Objects
{
    [DataContract]
    public class GrandTotalExercice
    {

        [DataMember]
        public string Contenu { get; set; }
        [DataMember]
        public string Numero_exercice { get; set; }
        [DataMember]
        public string GDH { get; set; }//yyyy-MM-dd hh:mm:ss

        [DataMember]
        public decimal CumulGrandTotal { get; set; }
        [DataMember]
        public decimal CumulGrandTotalPerpetuelAbs { get; set; }
        [DataMember]
        public decimal CumulGrandTotalPerpetuel { get; set; }//Even if on a void sales order

        [DataMember]
        public string Report_signature { get; set; }
        [DataMember]
        public string Signature { get; set; }

        [DataMember]
        public int Index { get; set; }
        [DataMember]
        public DateTime Date_debut { get; set; }
        [DataMember]
        public DateTime Date_fin { get; set; }
        [DataMember]
        public bool IsFlushed { get; set; }
        [DataMember]
        public DateTime? FlushedDate { get; set; }
        [DataMember]
        public bool IsArchived { get; set; }
        [DataMember]
        public DateTime? FirstArchivedDate { get; set; }

        #region Static
        public static string GetPeriodNumber(DateTime beginDate, DateTime endDate)
        {
            // A span of at least one full year, tested by stepping the end back one year, returns
            // only the begin day as yyyyMMdd. Anything shorter joins both instants, to the second,
            // with an underscore. For example, an end exactly one year after the begin gives the
            // short form, while an end one second earlier gives the long form.
            if (endDate.AddYears(-1) >= beginDate)
                return beginDate.ToString("yyyyMMdd");

            return string.Format("{0}_{1}", beginDate.ToString("yyyyMMddHHmmss"), endDate.ToString("yyyyMMddHHmmss"));
        }
        #endregion
    }
}
