/*
 * Names the documents to archive by id, with their print locations stored as an int and read
 * through an EPrintLocation cast.
 */
using Brimera.ApplicationObjects;
using Brimera.Common;
using System.Net.Http;
using System.Runtime.Serialization;

namespace Brimera.Objects;

[DataContract]
public class ClaimPreparationPrinterDocumentArchiveTransaction
{
	[DataMember]
	public string[] DocumentIds { get; set; }

	[DataMember]
	public int PrintLocationValues { get; set; }
	public EPrintLocation PrintLocations
	{
		get
		{
			return (EPrintLocation)PrintLocationValues;
		}
		set
		{
			PrintLocationValues = (int)value;
		}
	}
}
