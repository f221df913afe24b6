/*
 * Product input identified by a Guid, with a name, a catalog description and a category.
 */
using System;

namespace Brimera.Objects.Custom.Ai;

public class AiProductInput
{
    public Guid ProductId { get; set; }
    public string Name { get; set; }

    public string CatalogDescription { get; set; }

    public string Category { get; set; }
}
