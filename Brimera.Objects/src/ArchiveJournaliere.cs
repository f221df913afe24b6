/*
 * Serializable record of one archived period, holding its label, start and end, file, fingerprint,
 * signature and a state string from which a missing flag is derived.
 */
using System;
using System.Runtime.Serialization;


namespace Brimera.Objects;


[DataContract]
public class ArchiveJournaliere
{
	public const string StatePresent = "PRESENTE";
	public const string StateMissing = "MANQUANTE";


	[DataMember]
	public string Periode { get; set; }
	[DataMember]
	public DateTime Periode_debut { get; set; }
	[DataMember]
	public DateTime Periode_fin { get; set; }
	[DataMember]
	public string Fichier { get; set; }
	[DataMember]
	public string Empreinte { get; set; }
	[DataMember]
	public string Signature { get; set; }
	[DataMember]
	public string Etat { get; set; }

	/// <summary>
	/// Any Etat other than StatePresent counts as missing, including StateMissing, null and any
	/// unknown value.
	/// </summary>
	public bool IsMissing => (Etat != StatePresent);
}
