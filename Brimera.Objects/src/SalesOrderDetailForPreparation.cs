/*
 * Flattens one sales order line for preparation: dates, users, machine names, order and product
 * identifiers, quantity, amount and print routing state. SalesChannel derives a value from
 * SourceOrigin when none is set. IsSyncItem and IsInPrintLocation compare the PrintLocations bit
 * mask with TargetPrintLocation.
 */
using System;
using System.Runtime.Serialization;

namespace Brimera.Objects
{
	[DataContract]
	public class SalesOrderDetailForPreparation : BaseObject
	{
		[DataMember]
		public DateTime ArchivedDate { get; set; }

		[DataMember]
		public DateTime CreatedDate { get; set; }

		[DataMember]
		public DateTime ModifiedDate { get; set; }

		[DataMember]
		public DateTime ClosedDate { get; set; }

		[DataMember]
		public bool IsStockBinding { get; set; }

		[DataMember]
		public bool IsFree { get; set; }

		[DataMember]
		public bool IsCanceled { get; set; }

		[DataMember]
		public string NegativeReason { get; set; }

		[DataMember]
		public string CreatePosMachineName { get; set; }

		[DataMember]
		public string CreateUserLogin { get; set; }

		[DataMember]
		public string ClosedPosMachineName { get; set; }

		[DataMember]
		public string ClosedUserLogin { get; set; }

		[DataMember]
		public string OrderUserLogin { get; set; }

		[DataMember]
		public string CustomerLogin { get; set; }

		[DataMember]
		public string AffectedGuestName { get; set; }

		[DataMember]
		public string OperationType { get; set; }

		[DataMember]
		public string SalesTypeName { get; set; }

		[DataMember]
		public string ReportNumber { get; set; }

		[DataMember]
		public string ReceiptNumber { get; set; }

		[DataMember]
		public string SalesOrderName { get; set; }

		[DataMember]
		public Guid SalesOrderId { get; set; }

		[DataMember]
		public Guid SalesOrderDetailId { get; set; }

		[DataMember]
		public Guid? ParentSalesOrderDetailId { get; set; }

		[DataMember]
		public string ProductFamily { get; set; }
		
		[DataMember]
		public string ProductCategoryName { get; set; }

		[DataMember]
		public string ProductSubCategoryName { get; set; }

		[DataMember]
		public string BarCode { get; set; }

		[DataMember]
		public string Code { get; set; }

		[DataMember]
		public string Name { get; set; }

		[DataMember]
		public Guid ProductId { get; set; }

		[DataMember]
		public double Qty { get; set; }

		[DataMember]
		public decimal TotalDue { get; set; }

		[DataMember]
		public int TotalGuestCount { get; set; }

		//Provenance de la commande, pour le canal
		[DataMember]
		public string SourceOrigin { get; set; }

		private string _SalesChannel = null;
		/// <summary>
		/// Not a DataMember. A null or empty value is replaced on read by "CAISSES" when
		/// SourceOrigin is empty and by "PLATEFORMES" otherwise, then cached. Later changes to
		/// SourceOrigin have no effect unless SalesChannel is set back to null or empty.
		/// </summary>
		public string SalesChannel
		{
			get
			{
				if (string.IsNullOrEmpty(_SalesChannel))
				{
					if (string.IsNullOrEmpty(SourceOrigin))
					{
						_SalesChannel = "CAISSES";
					}
					else
					{
						_SalesChannel = "PLATEFORMES";
					}
				}
				return _SalesChannel;
			}
			set { _SalesChannel = value; }
		}

		[DataMember]
		public int PrintLocations { get; set; }

		[DataMember]
		public int SendStatus { get; set; }

		[DataMember]
		public int Level { get; set; }

		[DataMember]
		public DateTime? SendToPreparationDate { get; set; }

		[DataMember]
		public DateTime? PlanificationDate { get; set; }

		[DataMember]
		public int xFlags { get; set; }

		[DataMember]
		public int ItemsCount { get; set; }

		[DataMember]
		public int OverallSalesOrderSendStatus { get; set; }

		[DataMember]
		public int TargetPrintLocation { get; set; }

		/// <summary>
		/// True when the line has print locations but lacks some bit of the target. With
		/// PrintLocations 5 and TargetPrintLocation 2, 5 &amp; 2 is 0, so the result is true; with
		/// a target of 4 it is false. A target of 0 always gives false.
		/// </summary>
		public bool IsSyncItem
		{
			get
			{
				return PrintLocations != 0 && ((PrintLocations & TargetPrintLocation) != TargetPrintLocation);
			}
		}

		/// <summary>
		/// A line with no print locations and no parent matches every target; otherwise all target
		/// bits must be set. A child line with PrintLocations 0 matches only a target of 0.
		/// </summary>
		public bool IsInPrintLocation
		{
			get
			{
				if (PrintLocations != 0 || ParentSalesOrderDetailId != null)
				{
					return ((PrintLocations & TargetPrintLocation) == TargetPrintLocation);
				}
				return true;
			}
		}

		/// <summary>
		/// Has no DataMember attribute, so serializers that honor the DataContract skip it.
		/// </summary>
		public SalesOrderDetailAdjective[] SalesOrderDetailAdjectives { get; set; }
	}
}
