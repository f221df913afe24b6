/*
 * Carries a sales order and its detail lines as a printable preparation document that is
 * serialised to and from text through ObjectHelper. Its file name is built from the print location
 * and the document id. Only members marked DataMember take part in the data contract;
 * PrintLocation and DisplayOrderDate are derived from serialised fields.
 */
using Brimera.Objects.Extensions;
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Brimera.Objects
{
	[DataContract]
	public class OrderPreparationPrinterDocument
	{
		public static OrderPreparationPrinterDocument Deserialize(string item)
		{
			try
			{
				// Null or empty text returns null, and so does any exception thrown while
				// deserialising, so a null result does not tell the caller which case occurred.
				return string.IsNullOrEmpty(item) ? null : ObjectHelper.DeserializeObject<OrderPreparationPrinterDocument>(item, false);
            }
			catch (Exception)
			{
				return null;
			}
		}

        public static string Serialize(OrderPreparationPrinterDocument item)
        {
            return ObjectHelper.SerializeObject(item, false);
        }

        [DataMember]
        public DateTime xModifiedDate { get; set; } = DateTime.Now;
        [DataMember]
        public DateTime CreateDate { get; set; } = DateTime.Now;
        [DataMember]
        public DateTime OrderDate { get; set; } = DateTime.Now;
        [DataMember]
        public List<SalesOrderDetail> SalesOrderDetails { get; set; } = new List<SalesOrderDetail>();
        [DataMember]
        public List<SalesOrderDetail> ParentSalesOrderDetails { get; set; } = new List<SalesOrderDetail>();

        public override string ToString()
        {
            // The string form is the full serialised document, not a short label.
            return OrderPreparationPrinterDocument.Serialize(this);
        }

        public string GetFileName()
        {
            return GetDocumentFileName(PrintLocation, OrderPreparationPrinterDocumentId);
        }

        public static string GetDocumentFileName(EPrintLocation printLocation, string documentId)
        {
            // The location uses the enum's ToString, so its name appears in the file name; an id
            // of "A1" at EPrintLocation.All gives "All_A1.json".
            return $"{printLocation}_{documentId}.json";
        }

        [DataMember]
        public string OrderPreparationPrinterDocumentId { get; set; }

        [DataMember]
        public string Message { get; set; }

        [DataMember]
        public DateTime PositionDate { get; set; }

        public DateTime? DisplayOrderDate
        {
            get
            {
                // Precedence is the planification date, then the send-to-preparation date, then
                // OrderDate, which always has a value.
                if (SalesOrder?.PlanificationDate is not null) return SalesOrder.PlanificationDate.Value;
                if (SalesOrder?.SendToPreparationDate is not null) return SalesOrder.SendToPreparationDate.Value;
                return OrderDate;
            }
        }

        [DataMember]
        public int PrintLocationValue { get; set; }
        public EPrintLocation PrintLocation
        {
            get => (EPrintLocation)PrintLocationValue;
            set => PrintLocationValue = (int)value;
        }

        [DataMember]
        public SalesOrder SalesOrder { get; set; }
    }
}
