using System;

using Brimera.Objects;

namespace SelvoLio.Views.KioskBlazor.Models
{
    /// <summary>
    /// Page de produits du rail de navigation (POS ou template), affichable comme un tile.
    /// </summary>
    public sealed class KioskBlazorPage
    {
        public required ProductPage ProductPage { get; init; }

        public required string Name { get; init; }

        public string? ImageUrl { get; init; }

        public string? BackColor { get; init; }

        public string? TextColor { get; init; }

        /// <summary>
        /// Derived from the wrapped page, so it cannot differ from the page's own id.
        /// </summary>
        public Guid Id => ProductPage.ProductPageId;
    }
}
