/*
 * Menu card import result: a list of products and an error text. Each product has a name, a
 * description, an optional price and a section name.
 */
using System.Collections.Generic;

namespace Brimera.Objects.Custom.Ai;

public class ImportMenuCardResult
{
    /// <summary>
    /// Starts as an empty list, so callers can add items or enumerate without a null check.
    /// </summary>
    public List<MenuCardProduct> Products { get; set; } = new List<MenuCardProduct>();
    public string Error { get; set; }
}

public class MenuCardProduct
{
    public string Name { get; set; }
    public string Description { get; set; }
    public decimal? Price { get; set; }
    public string SectionName { get; set; }
}
