/*
 * Describes one alert about a database split. Code names the alert kind, normally one of the
 * string constants declared here; Month and Since are optional dates, and Text carries free text,
 * all four serialized as data members.
 */
using System;
using System.Runtime.Serialization;

namespace Brimera.Objects;

[DataContract]
public class DbSplitAlert
{
    public const String EmergencyCancelled = "SplitEmergencyCancelled";
    public const String NightMissed = "SplitNightMissed";
    public const String PastLosses = "SplitPastLossesCheck";
    public const String Failed = "SplitFailed";
    public const String DiskFull = "SplitDiskFull";
    public const String Missing = "SplitMissing";
    public const String Altered = "SplitAltered";
    public const String WaitingBackup = "SplitWaitingBackup";
    public const String NotSentRemote = "SplitNotSentRemote";
    public const String DbHealth = "SplitDbHealth";
    public const String DbHealthUnchecked = "SplitDbHealthUnchecked";
    public const String DbVerify = "SplitDbVerify";

    /// <summary>
    /// A message string kept apart from the Split-prefixed alert codes; it is not itself an alert
    /// code.
    /// </summary>
    public const String DiskFullCause = "espace disque insuffisant";

    [DataMember]
    public String Code { get; set; } // e.g. "SplitEmergencyCancelled"

    [DataMember]
    public DateTime? Month { get; set; }

    [DataMember]
    public DateTime? Since { get; set; }

    [DataMember]
    public string Text { get; set; }
}
