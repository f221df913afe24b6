namespace Brimera.CarreWebComponents.BackOffice.Stores
{
	/// <summary>
	/// One site's quantity for a stock product, taken from the product lines of that site.
	/// </summary>
	/// <param name="Quantity">Qty in stock. Null when the site did not answer or lacks the product.</param>
	/// <param name="Low">Low level. Null when the site does not send a threshold.</param>
	public readonly record struct StockCell(decimal? Quantity, decimal? Low)
	{
		/// <summary>
		/// Whether this site is below its own threshold. False against a missing threshold or a
		/// missing quantity.
		/// </summary>
		public bool IsBelow => Quantity < Low;
	}
}
