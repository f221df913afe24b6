/*
 * Serializable grand total record for the period from Date_debut to Date_fin, with cumulative
 * totals, signatures, an index and flush and archive state, plus GetPeriodNumber to name the
 * period.
 */
using System;
using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace Brimera.Objects
{
    [DataContract]
    public class GrandTotalPeriode
    {
        [DataMember]
        public string Contenu { get; set; }
        [DataMember]
        public string Numero_periode { get; set; }
        [DataMember]
        public string GDH { get; set; }//yyyy-MM-dd hh:mm:ss
       
        [DataMember]
        public decimal CumulGrandTotal { get; set; }
        [DataMember]
        public decimal CumulGrandTotalPerpetuel { get; set; }//Even if on a void sales order
        [DataMember]
        public decimal CumulGrandTotalPerpetuelAbs { get; set; }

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
            // The short yyyyMMdd form requires the end to be exactly one day after the begin, time
            // included. A begin at 06:00 and an end at 06:00 the next day give the short form,
            // while an end at 06:00:01 gives the long form. DateTime equality compares ticks only
            // and ignores Kind.
            if (endDate.AddDays(-1) == beginDate)
                return beginDate.ToString("yyyyMMdd");

            return string.Format("{0}_{1}", beginDate.ToString("yyyyMMddHHmmss"), endDate.ToString("yyyyMMddHHmmss"));
        }
        #endregion
    }
}
