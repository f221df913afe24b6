namespace Brimera.CarreWebComponents.BackOffice.Stores
{
	/// <summary>
	/// Joins stock read site per site into the company-wide matrix. Products are joined on their
	/// name plus their category and sub-category : two sites that file a product under different
	/// sub-categories appear as two rows.
	/// </summary>
	public static class MultiStockTable
	{
		/// <summary>
		/// Pivots the sites into one row per product. A site that is not done is left out and its
		/// cells stay null, so the matrix fills in as the requests finish.
		/// <para>
		/// Rows are ordered by category, then sub-category, then name, case-insensitively in the
		/// current culture. The cell columns stay index-aligned to <paramref name="sites"/>.
		/// </para>
		/// </summary>
		public static IReadOnlyList<MultiStockRow> Build(IReadOnlyList<StockSiteRead> sites)
		{
			Dictionary<(string Name, string Category, string SubCategory), StockCell?[]> matrix = new();
			for (int index = 0; index < sites.Count; index++)
			{
				// A site still queued, running or failed contributes nothing here; its column is
				// filled with null below rather than an empty cell.
				if (sites[index] is not { State: StockSiteState.Done, Lines: { } lines })
				{
					continue;
				}

				foreach (var line in lines.Where(line => line.QtyInStock is not null
				                                         && !string.IsNullOrWhiteSpace(line.Name)))
				{
					// Trimming makes "Milk " and "Milk" the same row; a missing category and an
					// empty one also collapse to "".
					var product = (line.Name.Trim(),
						line.ProductCategoryName?.Trim() ?? string.Empty,
						line.ProductSubCategoryName?.Trim() ?? string.Empty);

					if (!matrix.TryGetValue(product, out StockCell?[] stock))
					{
						// The array is sized to every site, not only the done ones, so column
						// indexes stay equal to site indexes.
						matrix[product] = stock = new StockCell?[sites.Count];
					}

					// The first read of a product on a site wins.
					if (stock[index] is null)
					{
						stock[index] = new StockCell(line.QtyInStock, line.LowLevel);
					}
				}
			}

			return [.. matrix
				.Select(row => new MultiStockRow(
					row.Key.Name,
					row.Key.Category,
					row.Key.SubCategory,
					[.. row.Value
						.Select((cell, index) => cell
							?? (sites[index].State is StockSiteState.Done ? new StockCell(null, null) : null))]))
				.OrderBy(row => row.Category, StringComparer.CurrentCultureIgnoreCase)
				.ThenBy(row => row.SubCategory, StringComparer.CurrentCultureIgnoreCase)
				.ThenBy(row => row.Name, StringComparer.CurrentCultureIgnoreCase)];
		}
	}
}
