/*
 * Carries one serializable record of a database split, with its dates, size and spare fields, and
 * derives two status checks from it. DbSplitFlag reads and writes the nullable xFlags integer as
 * EDbSplitFlags. IsDbSplitProcessing builds on that flag view and on IsInterrupted, which only
 * looks at the start of ExtraS2.
 */
using System;
using System.Runtime.Serialization;

namespace Brimera.Objects
{
    [DataContract]
    public class DbSplit : BaseObject
    {
        public const string InterruptedCause = "interrompu";
        public const long RemoteBackupMaxSize = 104857600; // 100 MiB
        [DataMember]
        public Guid DbSplitId { get; set; }

        [DataMember]
        public DateTime xModifiedDate { get; set; }

        [DataMember]
        public DateTime xCreateDate { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public string LastModificationInformation { get; set; }

        [DataMember]
        public DateTime BeginDate { get; set; }

        [DataMember]
        public DateTime EndDate { get; set; }

        [DataMember]
        public DateTime? LastSaveDate { get; set; }

        [DataMember]
        public Int64? Size { get; set; }

        [DataMember]
        public Boolean IsMainDb { get; set; }

        [DataMember]
        public int? xFlags { get; set; }

        [DataMember]
        public int? ExtraI1 { get; set; }

        [DataMember]
        public int? ExtraI2 { get; set; }

        [DataMember]
        public string ExtraS1 { get; set; }

        [DataMember]
        public string ExtraS2 { get; set; }

        [DataMember]
        public DateTime? ExtraDate1 { get; set; }

        [DataMember]
        public DateTime? ExtraDate2 { get; set; }

        public EDbSplitFlags DbSplitFlag
        {
            // A null xFlags reads as flag value 0, and the setter always stores a non-null
            // integer.
            get => (EDbSplitFlags)(xFlags ?? 0);
            set => xFlags = (Int32)value;
        }

        // Helper: interrupted split (ExtraS2 starts with "interrompu")
        public bool IsInterrupted
        {
            get
            {
                // The main database is never reported as interrupted, whatever ExtraS2 holds; a
                // null ExtraS2 counts as empty and so never matches.
                if (IsMainDb) return false;
                var s2 = ExtraS2 ?? String.Empty;
                return s2.StartsWith(InterruptedCause, StringComparison.Ordinal);
            }
        }

        // Helper: still in progress (not yet completed)
        public bool IsDbSplitProcessing
        {
            get
            {
                if (IsMainDb) return false;
                var f = DbSplitFlag;
                // Flags equal to None or carrying IsMoved mean nothing is pending. Otherwise an
                // interrupted split still counts as not processing, e.g. IsToProcess with ExtraS2
                // "interrompu..." gives false.
                if (f == EDbSplitFlags.None || DbSplitFlagHelper.GetIsMoved(f)) return false;
                return !IsInterrupted;
            }
        }
    }
}
