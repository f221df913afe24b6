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

	/// <summary>Selects the cart requests (/Cart/List); no criteria lists them all.</summary>
	public class CartFilter
	{
	}
}
