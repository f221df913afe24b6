/*
 * Criteria for selecting printer documents: print locations stored as an int behind an
 * EPrintLocation cast, sales type codes, a modification date, and a flag asking for server files
 * to be refreshed.
 */
using Brimera.ApplicationObjects;
using Brimera.Common;
using System;
using System.Net.Http;
using System.Runtime.Serialization;

namespace Brimera.Objects;

[DataContract]
public class ClaimPreparationPrinterDocumentFilter
{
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

	[DataMember]
	public string[] SalesTypeCodes { get; set; }

	[DataMember]
	public DateTime? xModifiedDate { get; set; }

	[DataMember]
	public bool ForceRefreshServerFiles { get; set; }
}
