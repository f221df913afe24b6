/*
 * Holds two lists of report identifiers that are persisted as JSON: report numbers bound for the
 * server and report entries to archive. Each archive entry is a string joining a report number and
 * a cash drawer code with a semicolon. The add and remove helpers rebuild the array, so each
 * effective change assigns a new array and raises a notification. Both arrays start null, since
 * the constructor sets nothing.
 */
using Brimera.Objects;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

namespace Brimera.Objects
{
    [DataContract]
    public sealed class SharedWorkingData : BaseObject
    {
        private string[] _ReportNumbersToServer;
        private string[] _ReportNumbersToArchive;

        public static SharedWorkingData Deserialize(string dataInJson)
        {
            if (!string.IsNullOrEmpty(dataInJson))
                return ObjectHelper.DeserializeObject<SharedWorkingData>(dataInJson, true);
            else
                return new SharedWorkingData();
        }
        public static string Serialize(SharedWorkingData data)
        {
            return ObjectHelper.SerializeObject(data, true);
        }
        public SharedWorkingData()
        {

        }

        public override string ToString()
        {
            return Serialize(this);
        }

        /// <summary>
        /// This list has no helper methods; callers assign a whole new array, because in-place
        /// element changes do not pass through the setter.
        /// </summary>
        [DataMember]
        public string[] ReportNumbersToServer
        {
            get => _ReportNumbersToServer;
            set
            {
                if (_ReportNumbersToServer != value)
                {
                    _ReportNumbersToServer = value;
                    NotifyPropertyChanged(nameof(ReportNumbersToServer));
                }
            }
        }

        public void RemoveReportNumberToArchive(string reportNumber, string cashDrawerCode)
        {
            List<string> codes = null;
            if (ReportNumbersToArchive != null)
            {
                codes = new List<string>(ReportNumbersToArchive);
            }
            else
            {
                codes = new List<string>();
            }
            // Null arguments interpolate as empty text, so (null, "C1") gives ";C1".
            var code = $"{reportNumber};{cashDrawerCode}";
            if (codes.Contains(code))
            {
                codes.Remove(code);
                ReportNumbersToArchive = codes.ToArray();
            }
        }
        public void AddReportNumberToArchive(string reportNumber, string cashDrawerCode)
        {
            List<string> codes = null;
            if (ReportNumbersToArchive != null)
            {
                codes = new List<string>(ReportNumbersToArchive);
            }
            else
            {
                codes = new List<string>();
            }
            // For report "42" on drawer "C1" the stored entry is "42;C1"; an entry already present
            // is left alone, so this method never adds a duplicate.
            var code = $"{reportNumber};{cashDrawerCode}";
            if (!codes.Contains(code))
            {
                // Unlike the inventory history, entries are appended at the end and the array has
                // no size cap.
                codes.Add(code);
                ReportNumbersToArchive = codes.ToArray();
            }
        }

        [DataMember]
        public string[] ReportNumbersToArchive
        {
            get => _ReportNumbersToArchive;
            set
            {
                if (_ReportNumbersToArchive != value)
                {
                    _ReportNumbersToArchive = value;
                    NotifyPropertyChanged(nameof(ReportNumbersToArchive));
                }
            }
        }
    }
}
