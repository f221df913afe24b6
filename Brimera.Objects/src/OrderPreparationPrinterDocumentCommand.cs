/*
 * Bundles the objects a preparation printer document command may carry: an order and its holder,
 * archive, send-status and transfer transactions, and a text description. None of its properties
 * is marked DataMember.
 */
using System.Runtime.Serialization;

namespace Brimera.Objects
{
	[DataContract]
	public class OrderPreparationPrinterDocumentCommand
	{
		public OrderPreparationSalesOrder OrderPreparationSalesOrder { get; set; }
		public OrderPreparationSalesOrderHolder OrderPreparationSalesOrderHolder { get; set; }
		public OrderPreparationPrinterDocumentArchiveTransaction ArchiveTransaction { get; set; }
        public OrderPreparationPrinterDocumentSetSendStatusTransaction SetSendStatusTransaction { get; set; }
        public OrderPreparationPrinterDocumentTransferTransaction TransferTransaction { get; set; }
        public string Description { get; set; }
    }
}
