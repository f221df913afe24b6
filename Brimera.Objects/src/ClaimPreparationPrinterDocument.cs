/*
 * Holds a serializable claim preparation printer document and turns it to and from text through
 * ObjectHelper. It also builds the document's file name from its print location and id, and
 * gathers sales order detail ids from a nested detail tree. The print location is stored as an
 * int, and EPrintLocation is only a cast view over it.
 */
using Brimera.ApplicationObjects;
using Brimera.Common;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Runtime.Serialization;

namespace Brimera.Objects;

[DataContract]
public class ClaimPreparationPrinterDocument
{
	/// <summary>
	/// Returns null for a null or empty string instead of calling the deserializer.
	/// </summary>
	public static ClaimPreparationPrinterDocument Deserialize(string item)
	{
		if (string.IsNullOrEmpty(item))
			return null;
		return ObjectHelper.DeserializeObject<ClaimPreparationPrinterDocument>(item, false);
	}

	public static string Serialize(ClaimPreparationPrinterDocument item)
	{
		return ObjectHelper.SerializeObject(item, false);
	}

	public override string ToString()
	{
		return Serialize(this);
	}

	public string GetFileName()
	{
		return GetDocumentFileName(PrintLocation, ClaimPreparationPrinterDocumentId);
	}

	/// <summary>
	/// The enum is written through its ToString, so a location member named Kitchen with id "42"
	/// gives "Kitchen_42.json".
	/// </summary>
	public static string GetDocumentFileName(EPrintLocation printLocation, string documentId)
	{
		return $"{printLocation}_{documentId}.json";
	}

	[DataMember]
	public string ClaimPreparationPrinterDocumentId { get; set; }

	[DataMember]
	public DateTime xModifiedDate { get; set; } = DateTime.Now;

	[DataMember]
	public DateTime CreateDate { get; set; } = DateTime.Now;

	[DataMember]
	public DateTime ClaimDate { get; set; } = DateTime.Now;

	[DataMember]
	public string Message { get; set; }

	[DataMember]
	public int PrintLocationValue { get; set; }
	/// <summary>
	/// Casts both ways without checking. An int that matches no member still round-trips unchanged.
	/// </summary>
	public EPrintLocation PrintLocation
	{
		get
		{
			return (EPrintLocation)PrintLocationValue;
		}
		set
		{
			PrintLocationValue = (int)value;
		}
	}

	/// <summary>
	/// Uses the sales order's planification date when one is set, and ClaimDate otherwise, so in
	/// practice it never yields null.
	/// </summary>
	public DateTime? DisplayClaimDate
	{
		get
		{
			return SalesOrder != null && SalesOrder.PlanificationDate.HasValue ? SalesOrder.PlanificationDate.Value : ClaimDate;
		}
	}

	[DataMember]
	public List<SalesOrderDetail> SalesOrderDetails { get; set; } = new List<SalesOrderDetail>();

	[DataMember]
	public int? Level { get; set; }


	[DataMember]
	public SalesOrder SalesOrder { get; set; }

	/// <summary>
	/// Walks the tree depth first, adding a parent's id before its children's ids. A null
	/// sendStatus keeps every id. Children are visited even when their parent is filtered out. For
	/// example, a parent with status 1 and a child with status 2, filtered on 2, yields only the
	/// child's id.
	/// </summary>
	public static List<Guid> ExtractAllSalesOrderDetailIds(IEnumerable<SalesOrderDetail> salesOrderDetails, ESendStatus? sendStatus)
	{
		List<Guid> salesOrderDetailIds = new List<Guid>();
		foreach (SalesOrderDetail salesOrderDetail in salesOrderDetails)
		{
			if (!sendStatus.HasValue || salesOrderDetail.SendStatus == (int)sendStatus.Value)
				salesOrderDetailIds.Add(salesOrderDetail.SalesOrderDetailId);

			if (salesOrderDetail.SalesOrderDetails != null && salesOrderDetail.SalesOrderDetails.Length > 0)
				salesOrderDetailIds.AddRange(ExtractAllSalesOrderDetailIds(salesOrderDetail.SalesOrderDetails, sendStatus));
		}

		return salesOrderDetailIds;
	}
}
