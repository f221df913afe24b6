using System;

namespace Brimera.Objects
{
	/// <summary>Selects stock movements (/Stock/Movements, /Stock/ProductMovements).</summary>
	public class ProductStockMovementFilter
	{
		public Guid? ProductId { get; set; }
		public DateTime BeginDate { get; set; }
		/// <summary>Exclusive upper bound.</summary>
		public DateTime EndDate { get; set; }
		/// <summary>Also lists the movements made by sales.</summary>
		public bool WithSales { get; set; }
	}

	/// <summary>One stock movement as /Stock/Movements and /Stock/ProductMovements list it.</summary>
	public class ProductStockMovementLine
	{
		public DateTime CreateDate { get; set; }
		public string CreateUserLogin { get; set; }
		public string CreatePosMachineName { get; set; }
		public string ProductName { get; set; }
		public string ProductSizeName { get; set; }
		public string ProductColorName { get; set; }
		public string Type { get; set; }
		public string Reason { get; set; }
		public string Comment { get; set; }
		public double Qty { get; set; }
	}

	/// <summary>Selects the cart requests (/Cart/List); no criteria lists them all.</summary>
	public class CartFilter
	{
	}
}
