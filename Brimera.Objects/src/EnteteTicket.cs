/*
 * Serializable ticket header implementing IEnteteTicket. It holds issuer identity and address,
 * seller, operator and register codes, the timestamp, operation and document types, the line
 * count, the status, signature fields and content. Every field is a string.
 */
using System.Runtime.Serialization;


namespace Brimera.Objects;


[DataContract]
public class EnteteTicket: IEnteteTicket
{
	[DataMember]
	public string Identifiant { get; set; }
	[DataMember]
	public string Numero_document { get; set; }
	[DataMember]
	public string Version_logiciel { get; set; }
	[DataMember]
	public string Societe { get; set; }
	/// <summary>
	/// Counts such as Nombre_impression, Nombre_client and Nombre_ligne are held as text, with no
	/// numeric check in this class.
	/// </summary>
	[DataMember]
	public string Nombre_impression { get; set; }
	[DataMember]
	public string Adresse { get; set; }
	[DataMember]
	public string Code_postal { get; set; }
	[DataMember]
	public string Ville { get; set; }
	[DataMember]
	public string Pays { get; set; }
	[DataMember]
	public string Siret { get; set; }
	[DataMember]
	public string Code_NAF { get; set; }
	[DataMember]
	public string Numero_TVA { get; set; }
	[DataMember]
	public string Code_vendeur { get; set; }
	[DataMember]
	public string Nom_vendeur { get; set; }
	[DataMember]
	public string Code_operateur { get; set; }
	[DataMember]
	public string Nom_operateur { get; set; }
	[DataMember]
	public string Code_caisse { get; set; }
	[DataMember]
	public string Regroupement_consommation { get; set; }
	[DataMember]
	public string Nombre_client { get; set; }
	[DataMember]
	public string GDH { get; set; }
	[DataMember]
	public string Type_operation { get; set; }
	[DataMember]
	public string Type_document { get; set; }
	[DataMember]
	public string Nombre_ligne { get; set; }
	[DataMember]
	public string Statut_ticket { get; set; }
	[DataMember]
	public string Signature { get; set; }
	[DataMember]
	public string Report_signature { get; set; }
	[DataMember]
	public string Contenu { get; set; }
}
