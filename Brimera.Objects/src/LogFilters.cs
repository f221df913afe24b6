/*
 * Holds a date range and one on/off switch per log category as a data contract. Two static helpers
 * convert it to and from a string through ObjectHelper.
 */
namespace Brimera.Objects
{
    using System;
    using System.Runtime.Serialization;

    [DataContract]
    public class LogFilters
    {
        #region constructors
        public LogFilters()
        {
        }
        #endregion

        #region properties
        [DataMember]
        public DateTime BeginDate { get; set; }

        [DataMember]
        public DateTime EndDate { get; set; }

        [DataMember]
        public bool UserConnectionLog { get; set; }

        [DataMember]
        public bool AppLog { get; set; }

        [DataMember]
        public bool SalesOrderLog { get; set; }

        [DataMember]
        public bool CashInLog { get; set; }

        [DataMember]
        public bool CashDrawerLog { get; set; }

        [DataMember]
        public bool CancellationLog { get; set; }

        [DataMember]
        public bool CashAutomateLog { get; set; }
        #endregion

        #region public methods

        /// <summary>
        /// A null or empty string returns null without calling ObjectHelper, so callers must handle
        /// a null filter. Any other text goes to ObjectHelper.DeserializeObject with the same true
        /// flag that Serialize passes.
        /// </summary>
        public static LogFilters Deserialize(string logFiltersInJson)
        {
            if (string.IsNullOrEmpty(logFiltersInJson) == false)
            {
                return Brimera.Objects.ObjectHelper.DeserializeObject<LogFilters>(logFiltersInJson, true);
            }

            return null;
        }

        public static string Serialize(LogFilters logFilters)
        {
            return Brimera.Objects.ObjectHelper.SerializeObject(logFilters, true);
        }
        #endregion
    }
}
