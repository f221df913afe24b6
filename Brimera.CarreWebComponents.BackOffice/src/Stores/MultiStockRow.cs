namespace Brimera.CarreWebComponents.BackOffice.Stores
{
	/// <summary>
	/// The company-wide stock matrix : one product against every shop of the account. Cells line
	/// up with the site list passed to <see cref="MultiStockTable.Build"/>.
	/// </summary>
	/// <param name="Name">Product name, exactly as the sites report it.</param>
	/// <param name="Category">Product category, "" when the site sends none.</param>
	/// <param name="SubCategory">Product sub-category, "" when the site sends none.</param>
	/// <param name="Cells">One cell per site, in site order. Entries are null for a site that
	/// did not answer, so a missing product stays distinguishable from a missing site.</param>
	public sealed record MultiStockRow(
		string Name,
		string Category,
		string SubCategory,
		IReadOnlyList<StockCell?> Cells)
	{
		/// <summary>
		/// Sum of the quantities over the sites, a missing quantity counting as zero.
		/// </summary>
		public decimal Total => Cells.Sum(cell => cell?.Quantity ?? 0m);

		/// <summary>True when at least one site answered below its own threshold.</summary>
		public bool IsBelow => Cells.Any(cell => cell?.IsBelow == true);
	}
}
