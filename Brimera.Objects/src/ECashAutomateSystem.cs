/*
 * Data-contract cash automate systems, numbered 0 (None) to 9 (CashDev) in declaration order, so
 * inserting a member renumbers those after it.
 */
using System.Runtime.Serialization;

namespace Brimera.Objects;

[DataContract(Name = "CashAutomateSystem")]
public enum ECashAutomateSystem
{
    [EnumMember]
    None,
    [EnumMember]
    OxhooLink,
	[EnumMember]
	SaimaPayCS,
	[EnumMember]
	CashDro,
	[EnumMember]
	Gallanex,
	[EnumMember]
	CashProtect,
	[EnumMember]
    Glory,
	[EnumMember]
    Vne,
	[EnumMember]
	Cashlogy,
	[EnumMember]
	CashDev,
    // Names another version gives to these systems.
    Unknown = None,
    /// <summary>
    /// Each alias shares its target's number, so turning that number back into text may give either
    /// name.
    /// </summary>
    SilcoManete4x = OxhooLink,
    GloryCashInOut = Glory,
    VneManete = Vne,
}
