/*
 * Serializable link between a document number, a transmission channel and a SIREN, with a helper
 * that derives a SIREN from any identifier text.
 */
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;


namespace Brimera.Objects;

[DataContract]
public class CanalTransmission
{
	public const string FactureElectronique = "FACTURE_ELECTRONIQUE";

	[DataMember]
	public string Numero_document { get; set; }

	[DataMember]
	public string Canal { get; set; }

	[DataMember]
	public string SIREN { get; set; }

	/// <summary>
	/// Keeps the first nine digit characters in order and drops everything else, so "FR 12 345 678
	/// 901" gives "123456789". Input with fewer than nine digits returns all of them, and null or
	/// digit-free input returns an empty string.
	/// </summary>
	public static string ToSiren(string identifier)
	{
		return new((identifier ?? string.Empty).Where(char.IsDigit).Take<char>(9).ToArray());
	}
}
