/*
 * Groups a sales order, an archive transaction and a transfer transaction. None of them carries a
 * DataMember attribute, so data contract serialization leaves them out.
 */
using Brimera.ApplicationObjects;
using Brimera.Common;
using System.Net.Http;
using System.Runtime.Serialization;

namespace Brimera.Objects;

[DataContract]
public class ClaimPreparationPrinterDocumentCommand
{
	public ClaimPreparationSalesOrder ClaimPreparationSalesOrder { get; set; }
	public ClaimPreparationPrinterDocumentArchiveTransaction ArchiveTransaction { get; set; }
	public ClaimPreparationPrinterDocumentTransferTransaction TransferTransaction { get; set; }
}
