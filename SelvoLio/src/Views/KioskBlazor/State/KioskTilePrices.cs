using Brimera.Objects;
using SelvoLio.Views.KioskBlazor.Models;

namespace SelvoLio.Views.KioskBlazor.State;

/// <summary>
/// Helper pour appliquer <see cref="Product.GetUnitPrice"/> sur un ensemble de
/// tuiles affichées dans le kiosk après changement de priceIndex.
///
/// Pas une classe d'état générale : c'est uniquement la logique de
/// résolution du prix d'une tuile.
/// </summary>
internal static class KioskTilePrices
{
	/// <summary>
	/// Single place that resolves a tile price, so the display and the refresh use the same rule.
	/// </summary>
	internal static decimal Of(Product product, int priceIndex)
		=> product.GetUnitPrice(priceIndex);

	/// <summary>
	/// Re-calcule le prix d'un jeu de tuiles, puis écrit UnitPrice / UnitPriceText
	/// sur chaque tuile dont le prix a change.
	///
	/// <para>Filtre optionnel par <paramref name="ids"/> : si non null, seules les
	/// tuiles dont <c>ProductId</c> est dans le set sont mises a jour. Avec
	/// <paramref name="ids"/> = null, toutes les tuiles sont traitees.</para>
	/// </summary>
	/// <param name="tiles">Tuiles VisibleTiles courantes.</param>
	/// <param name="ids">Filtre optionnel per-product (null = tous).</param>
	/// <param name="getProduct">Resolveur product -> Product.</param>
	/// <param name="priceIndex">PriceIndex a appliquer.</param>
	/// <returns><c>true</c> si au moins une tuile a ete mutee.</returns>
	internal static bool Refresh(
		IEnumerable<KioskBlazorTile> tiles,
		ISet<Guid>? ids,
		Func<Guid, Product?> getProduct,
		int priceIndex)
	{
		bool changed = false;
		foreach (var tile in tiles)
		{
			// Tiles without a product (headers, categories) are never priced.
			if (tile.ProductId is not { } productId)
				continue;
			if (ids is not null && !ids.Contains(productId))
				continue;

			// Products the resolver cannot find keep their old price rather than being cleared.
			var product = getProduct(productId);
			if (product == null)
				continue;

			var newPrice = Of(product, priceIndex);
			// Equal prices are skipped so the method returns false and callers can avoid a redraw
			// when nothing changed.
			if (tile.UnitPrice == newPrice)
				continue;

			tile.UnitPrice = newPrice;
			// Text and value are written together so the displayed amount never lags the numeric
			// price.
			tile.UnitPriceText = Brimera.ApplicationObjects.SystemConfig.FormatAmount(newPrice);
			changed = true;
		}
		return changed;
	}
}
