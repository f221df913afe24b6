using System;
using System.Collections.Generic;

namespace Brimera.Objects
{
	/// <summary>
	/// What to add to an order: a product, its price, quantity and options, and the lines to add
	/// under it (Details).
	/// </summary>
	public partial class AddSalesOrderDetailInfo
	{
		public Guid ProductId { get; set; }
		public Guid? ProductConfigurationId { get; set; }
		/// <summary>Overrides the product name only on a free line (see GetLineName).</summary>
		public string Name { get; set; }
		public double Qty { get; set; }
		public decimal UnitPrice { get; set; }
		public int PriceType { get; set; }
		public Guid? TaxId { get; set; }
		public decimal DiscountValue { get; set; }
		public double? DiscountPercentInfo { get; set; }
		public bool? IsFree { get; set; }

		public int? Level { get; set; }
		public int? LevelInSet { get; set; }
		/// <summary>The detail-type bits of a line (4096, 8192, 12288...), 0 for a plain line.</summary>
		public int DetailType { get; set; }
		public int? SendStatus { get; set; }
		public string GuestName { get; set; }

		public string Adjective1 { get; set; }
		public string Adjective2 { get; set; }
		public string Adjective3 { get; set; }

		public Guid? ParentSalesOrderDetailId { get; set; }
		public Guid? SalesOrderDetailIdToReplace { get; set; }
		public bool ForceNewSalesOrderDetail { get; set; }
		public bool ReplaceExistingDetail { get; set; }

		public bool IsManualWeight { get; set; }
		public bool IsQtyFromScale { get; set; }

		public List<AddSalesOrderDetailInfo> Details { get; set; } = new List<AddSalesOrderDetailInfo>();
	}
}
