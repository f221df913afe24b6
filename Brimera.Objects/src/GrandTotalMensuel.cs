/*
 * Serializable grand total record for the period from Date_debut to Date_fin, with the same
 * totals, signatures, index and flush and archive fields as the other grand total records.
 * BeginArchiveDate and EndArchiveDate map each boundary to a calendar day and cache the result.
 * GetPeriodNumber tests whether the span is at least one month.
 */
using System;
using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace Brimera.Objects
{
    [DataContract]
    public class GrandTotalMensuel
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

        DateTime? _BeginArchiveDate;
        public DateTime BeginArchiveDate
        {
            get
            {
                // Only an hour of 22 or later moves the boundary to the next day's midnight; every
                // other hour keeps the boundary's own calendar day. So 23:30 maps to the following
                // day, while 05:00 or 14:00 maps to the same day. The value is cached on first
                // read and is not recomputed if Date_debut changes afterwards.
                if (_BeginArchiveDate == null)
                {
                    if (Date_debut.Hour < 6)
                        _BeginArchiveDate = Date_debut.Date;
                    else if (Date_debut.Hour >= 22)
                        _BeginArchiveDate = Date_debut.Date.AddDays(1);
                    else
                        _BeginArchiveDate = Date_debut.Date;
                }

                return _BeginArchiveDate.Value;
            }
        }

        DateTime? _EndArchiveDate;
        public DateTime EndArchiveDate
        {
            get
            {
                // Applies the same mapping as BeginArchiveDate, but to Date_fin.
                if (_EndArchiveDate == null)
                {
                    if (Date_fin.Hour < 6)
                        _EndArchiveDate = Date_fin.Date;
                    else if (Date_fin.Hour >= 22)
                        _EndArchiveDate = Date_fin.Date.AddDays(1);
                    else
                        _EndArchiveDate = Date_fin.Date;
                }

                return _EndArchiveDate.Value;
            }
        }

        #region Static
        public static string GetPeriodNumber(DateTime beginDate, DateTime endDate)
        {
            // AddMonths clamps to the last day of a shorter month, so an end on the 31st stepped
            // back into a 30-day month lands on the 30th. If that date is at or after the begin,
            // the short yyyyMMdd form is returned.
            if (endDate.AddMonths(-1) >= beginDate)
                return beginDate.ToString("yyyyMMdd");

            return string.Format("{0}_{1}", beginDate.ToString("yyyyMMddHHmmss"), endDate.ToString("yyyyMMddHHmmss"));
        }
        #endregion

    }
}
