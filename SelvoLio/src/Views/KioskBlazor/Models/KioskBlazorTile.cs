using System;

using Brimera.Objects;

namespace SelvoLio.Views.KioskBlazor.Models
{
    /// <summary>
    /// Élément d'une page tactile tel que rendu par le moteur Blazor.
    /// Enveloppe l'élément POS tout en l'enrichissant pour l'affichage / l'état.
    /// </summary>
    public sealed class KioskBlazorTile
    {
        public required ProductItem ProductItem { get; init; }

        /// <summary>
        /// Clé Blazor stable pour figer le composant d'un tile (permet l'animation de pression).
        /// </summary>
        public required string Key { get; init; }

        public required string Name { get; init; }

        /// <summary>
        /// Mutable, with a separate display text, so price and availability can be updated on an
        /// existing tile without rebuilding it.
        /// </summary>
        public decimal? UnitPrice { get; set; }

        public required string UnitPriceText { get; set; }

        public string? ImageUrl { get; init; }

        public bool HasDescription { get; init; }

        /// <summary>
        /// Read through from the wrapped item each time; null when the item holds no product.
        /// </summary>
        public Guid? ProductId => ProductItem.ProductId;

        public Guid? LinkedProductPageId => ProductItem.LinkedProductPageId;

        public bool IsUnavailable { get; set; }

        public bool IsOutOfStock { get; set; }
    }
}
