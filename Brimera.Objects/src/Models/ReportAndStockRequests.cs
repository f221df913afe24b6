using System;
using System.Collections.Generic;

namespace Brimera.Objects
{
	/// <summary>The machine reports (Z) that make up one common report (/ZReport/PosMachineReports).</summary>
	public class PosMachineReportsRequest
	{
		public string CommonReportNumber { get; set; }
	}

	/// <summary>One machine report, by its number and cash drawer.</summary>
	public class PosMachineReportRequest
	{
		public string ReportNumber { get; set; }
		public string CashDrawerCode { get; set; }
	}

	/// <summary>Opens a new inventory sheet under the given id.</summary>
	public class InventoryNewFormRequest
	{
		public Guid SalesOrderId { get; set; }
		public string RefData { get; set; }
		public string Name { get; set; }
		public string Information { get; set; }
	}

	/// <summary>
	/// Selects the raw export lines between BeginDate and EndDate (exclusive); each With flag adds
	/// one kind of line.
	/// </summary>
	public class ExportLineDataFilter
	{
		public DateTime BeginDate { get; set; }
		public DateTime EndDate { get; set; }
		public bool WithSalesHeaderLines { get; set; }
		public bool WithSalesDetailLines { get; set; }
		public bool WithNegativeSalesDetailLines { get; set; }
		public bool WithCancelledDetail { get; set; }
		public bool WithCancelledDetailLine { get; set; }
		public bool WithCashInSalesOrderLines { get; set; }
		public bool WithCancelledCashInSalesOrderLines { get; set; }
		public bool WithCashInCashControlLines { get; set; }
		public bool WithGiftCardOperationLines { get; set; }
		public bool WithCashDrawerOutLines { get; set; }
		public bool WithCashBookOutLines { get; set; }
	}
}

namespace Brimera.Objects
{
	/// <summary>A financial period (exercise) of the business (/BusinessManagement/FinancialPeriods).</summary>
	public class BusinessFinancialPeriod
	{
		public string Name { get; set; }
		public DateTime BeginDate { get; set; }
		public DateTime EndDate { get; set; }
	}

	/// <summary>
	/// One archive file listed by /FiscalArchive/GetArchives. No caller reads its fields yet, so it
	/// declares none.
	/// </summary>
	public class FiscalArchiveFileInfo
	{
	}
}

namespace Brimera.Objects
{
	/// <summary>Changes one field (FieldName) of the given products to Value (/Product/UpdateProducts).</summary>
	public record UpdateProductRequest(List<Guid> ProductIds, string FieldName, string? Value);

	/// <summary>A customer account with something to bill for the month asked (/BillGroup/BillableAccounts).</summary>
	public class BillableAccount
	{
		public Guid CustomerId { get; set; }
		public string Login { get; set; }
		public string Gender { get; set; }
		public string LastName { get; set; }
		public string FirstName { get; set; }
		public decimal TotalDue { get; set; }
		/// <summary>Number of the account's tickets left to bill.</summary>
		public int TicketCount { get; set; }
	}
}
