/*
 * Snapshot of an installed system as a serializable tree. The root records the date, codes, names,
 * service version and demo flag, then lists machines, per-device-type counts and connected
 * services. Each machine carries two optional InstalledLicence objects of the same shape, one for
 * its licence and one for its subscription. A new InstalledSystem starts with three empty lists,
 * so code that builds it can add entries directly.
 */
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
        [DataMember]
        public List<InstalledMachine> Machines { get; set; } = new List<InstalledMachine>();
        [DataMember]
        public List<InstalledDeviceCount> Counts { get; set; } = new List<InstalledDeviceCount>();
        [DataMember]
        public List<InstalledService> Services { get; set; } = new List<InstalledService>();
    }

    /// <summary>
    /// One shape serves both a machine's licence and its subscription. Options has no initializer,
    /// so it stays null until it is set.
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
        /// <summary>
        /// Both dates are nullable, so a missing end date or obtained date can be stored without a
        /// sentinel value.
        /// </summary>
        [DataMember]
        public DateTime? EndDate { get; set; }
        [DataMember]
        public DateTime? ObtainedDate { get; set; }
    }

    /// <summary>A machine of the system: its state, its licence and its subscription (either may be null).</summary>
    [DataContract]
    public class InstalledMachine
    {
        [DataMember] public string Name { get; set; }
        [DataMember] public string DeviceType { get; set; }
        [DataMember] public bool IsActive { get; set; }
        [DataMember] public bool IsPaired { get; set; }
        [DataMember] public bool IsSuspended { get; set; }
        [DataMember] public InstalledLicence Licence { get; set; }
        [DataMember] public InstalledLicence Subscription { get; set; }
    }

    /// <summary>A connected service: whether it runs, whether the licence covers it, its level and since when.</summary>
    [DataContract]
    public class InstalledService
    {
        [DataMember] public string Code { get; set; }
        [DataMember] public string Label { get; set; }
        [DataMember] public bool Active { get; set; }
        [DataMember] public bool Licensed { get; set; }
        [DataMember] public string Level { get; set; }
        [DataMember] public DateTime? Since { get; set; }
    }

    /// <summary>
    /// Per-device-type totals of active and paired devices. Nothing in this type derives them from
    /// the machine list.
    /// </summary>
    [DataContract]
    public class InstalledDeviceCount
    {
        [DataMember]
        public string DeviceType { get; set; }
        [DataMember]
        public int Active { get; set; }
        [DataMember]
        public int Paired { get; set; }
    }
}
