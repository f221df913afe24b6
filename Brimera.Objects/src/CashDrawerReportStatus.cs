/*
 * Defines eight fixed report grades, from OK at 0 to EXCEPTIONNEL at 7, as shared static
 * instances, and lets callers look one up by number or by name, with OK returned when nothing
 * matches. CashDrawerReportFlagsHelper reads and sets the PMS and cash-fund bits of an
 * ECashDrawerReportFlags value, the flags that CashDrawerReport exposes as IsPmsOK and
 * IsCashFundInitOK.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Brimera.Objects
{
    [DataContract]
    public class ReportStatus
    {
        /// <summary>
        /// OK is the fallback for both lookups. CashDrawerReport.ClosedStatus compares statuses by
        /// reference, so it treats two statuses as the same only when they are the same shared
        /// instance returned here.
        /// </summary>
        public static ReportStatus OK = new ReportStatus
        {
            Value = 0,
            Name = ""
        };

        public static ReportStatus Catastrophique = new ReportStatus
        {
            Value = 1,
            Name = "CATASTROPHIQUE"
        };
        public static ReportStatus Mauvais = new ReportStatus
        {
            Value = 2,
            Name = "MAUVAIS"
        };
        public static ReportStatus Passable = new ReportStatus
        {
            Value = 3,
            Name = "PASSABLE"
        };
        public static ReportStatus Moyen = new ReportStatus
        {
            Value = 4,
            Name = "MOYEN"
        };
        public static ReportStatus Bon = new ReportStatus
        {
            Value = 5,
            Name = "BON"
        };
        public static ReportStatus TresBon = new ReportStatus
        {
            Value = 6,
            Name = "TRES BON"
        };
        public static ReportStatus Exceptionnel = new ReportStatus
        { 
            Value = 7,
            Name = "EXCEPTIONNEL"
        };

        static object reportStatusLock = new object();
        static List<ReportStatus> S_ReportStatuses;
        /// <summary>
        /// Scans the list in insertion order and returns the first match. For example, 5 gives Bon,
        /// and an unknown value such as 9 gives OK.
        /// </summary>
        public static ReportStatus GetByValue(int value)
        {
            foreach (ReportStatus rs in ReportStatuses)
            {
                if (rs.Value == value)
                    return rs;
            }
            return OK;
        }

        /// <summary>
        /// The == comparison is case-sensitive, so "bon" finds nothing. Any unmatched name,
        /// including null, returns OK.
        /// </summary>
        public static ReportStatus GetByName (string name)
        {
            foreach (ReportStatus rs in ReportStatuses)
            {
                if (rs.Name == name)
                    return rs;
            }
            return OK;
        }
        public static IEnumerable<ReportStatus> ReportStatuses
        {
            get
            {
                // The lock lets only one thread build the list. Every later call gets the same
                // list object, already filled.
                lock (ReportStatus.reportStatusLock)
                {
                    if (ReportStatus.S_ReportStatuses == null)
                    {
                        ReportStatus.S_ReportStatuses = new List<ReportStatus>();
                        ReportStatus.S_ReportStatuses.Add(OK);
                        ReportStatus.S_ReportStatuses.Add(Catastrophique);
                        ReportStatus.S_ReportStatuses.Add(Mauvais);
                        ReportStatus.S_ReportStatuses.Add(Passable);
                        ReportStatus.S_ReportStatuses.Add(Moyen);
                        ReportStatus.S_ReportStatuses.Add(Bon);
                        ReportStatus.S_ReportStatuses.Add(TresBon);
                        ReportStatus.S_ReportStatuses.Add(Exceptionnel);
                    }
                    return S_ReportStatuses;
                }
            }
        }
        [DataMember]
        public int Value { get; set; }
        [DataMember]
        public string Name { get; set; }
    }

    public class CashDrawerReportFlagsHelper
    {
        /// <summary>
        /// Masks the value with the flag and compares the result to the flag, so the other bits do
        /// not change the answer.
        /// </summary>
        public static bool GetIsPmsOK(ECashDrawerReportFlags xFlags)
        {
            return (xFlags & ECashDrawerReportFlags.IsPmsOK) == ECashDrawerReportFlags.IsPmsOK;
        }

        /// <summary>
        /// Returns a new value and does not change the argument, so callers must store the result.
        /// Setting a bit that is already set leaves the value unchanged.
        /// </summary>
        public static ECashDrawerReportFlags SetIsPmsOK(ECashDrawerReportFlags xFlags)
        {
            return xFlags | ECashDrawerReportFlags.IsPmsOK;
        }

        public static bool GetIsCashFundInitOK(ECashDrawerReportFlags xFlags)
        {
            return (xFlags & ECashDrawerReportFlags.IsCashFundInitOK) == ECashDrawerReportFlags.IsCashFundInitOK;
        }

        public static ECashDrawerReportFlags SetIsCashFundInitOK(ECashDrawerReportFlags xFlags)
        {
            return xFlags | ECashDrawerReportFlags.IsCashFundInitOK;
        }
    }
}
