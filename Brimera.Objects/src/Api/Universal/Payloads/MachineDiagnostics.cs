/*
 * Serializable health report for one machine. It holds the install and backup directories, the
 * database size both as raw bytes and as preformatted text, disk totals, mode flags, the OS
 * version, the connection mode, connected services and the database's last write time.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Brimera.Objects.Api.Universal.Payloads
{
    [DataContract]
    public class MachineDiagnostics
    {
        [DataMember]
        public string InstallDirectory { get; set; }
        [DataMember]
        public long DatabaseSizeBytes { get; set; }
        [DataMember]
        public string DatabaseSizeFormatted { get; set; }
        [DataMember]
        public bool IsDevMode { get; set; }
        [DataMember]
        public bool IsTraceMode { get; set; }
        [DataMember]
        public long DiskTotalSizeBytes { get; set; }
        [DataMember]
        public long DiskFreeSpaceBytes { get; set; }
        [DataMember]
        public string WindowsVersion { get; set; }
        [DataMember]
        public int ConnectionMode { get; set; }
        [DataMember]
        public string BackupDirectory { get; set; }
        [DataMember]
        public string RenriLiaVersion { get; set; }
        /// <summary>
        /// Has no initializer, unlike the list members of the other contracts here, so it is null
        /// unless it is set.
        /// </summary>
        [DataMember]
        public List<string> ConnectedServices { get; set; }
        [DataMember]
        public DateTime? DatabaseLastWriteTime { get; set; }
    }
}
