using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Brimera.Objects;

namespace Brimera.Objects.Api.Universal.Payloads
{
    [DataContract]
    public class InstalledSystem
    {
        [DataMember]
        public DateTime Date { get; set; }
        [DataMember]
        public string BrimeraCode { get; set; }
        [DataMember]
        public string BusinessEntityName { get; set; }
        [DataMember]
        public string ServerMachineName { get; set; }
        [DataMember]
        public string ServiceVersion { get; set; }
        [DataMember]
        public bool IsDemo { get; set; }
        /// <summary>
        /// The three lists start empty so a system with no machines, counts or services serializes
        /// empty lists.
        /// </summary>
        [DataMember]
        public List<InstalledMachine> Machines { get; set; } = new List<InstalledMachine>();
        [DataMember]
        public List<InstalledDeviceCount> Counts { get; set; } = new List<InstalledDeviceCount>();
        [DataMember]
        public List<InstalledService> Services { get; set; } = new List<InstalledService>();
    }

    /// <summary>
    /// Options is not initialized and may be null; EndDate null leaves the licence without a
    /// recorded end.
    /// </summary>
    [DataContract]
    public class InstalledLicence
    {
        [DataMember]
        public bool IsValid { get; set; }
        [DataMember]
        public string Level { get; set; }
        [DataMember]
        public string[] Options { get; set; }
        [DataMember]
        public int MaxVersion { get; set; }
        [DataMember]
        public DateTime? EndDate { get; set; }
        [DataMember]
        public DateTime? ObtainedDate { get; set; }
    }

    [DataContract]
    public class InstalledDeviceCount
    {
        [DataMember]
        public string DeviceType { get; set; }
        /// <summary>
        /// Active and Paired are separate counts per device type.
        /// </summary>
        [DataMember]
        public int Active { get; set; }
        [DataMember]
        public int Paired { get; set; }
    }
}
