using Brimera.Objects;

namespace Brimera.CarreWebComponents.BackOffice.Products.MenuImport;

/// <summary>
/// One row of the catalogue import: a product read from a spreadsheet, matched against the products already known.
/// </summary>
public sealed class MenuImportLine
{
  private string _Name = string.Empty;

  public string Name
  {
    get
    {
      return _Name;
    }
    set
    {
      // Normalized so matching by exact name ignores case and surrounding spaces: " pizza "
      // becomes "PIZZA". Null becomes empty.
      _Name = (value ?? string.Empty).Trim().ToUpperInvariant();
    }
  }
  public decimal? Price { get; set; }
  public string? Description { get; set; }
  public bool IsSelected { get; set; } = true;

  /// <summary>
  /// The product this line matches (by exact name) among all the establishment's products, or <c>null</c> when it is new.
  /// </summary>
  public Product? ExistingProduct { get; set; }

  /// <summary>
  /// When the product already exists: whether its name, price and description are updated with what the spreadsheet carries. <c>true</c> by default.
  /// </summary>
  public bool UpdateExisting { get; set; } = true;

  public bool HasPrice
  {
    get
    {
      // Zero or negative prices count as no price, so such lines are never retained.
      return Price is { } value && value > decimal.Zero;
    }
  }

  public bool HasDescription
  {
    get
    {
      return !string.IsNullOrWhiteSpace(Description);
    }
  }

  /// <summary>
  /// True when the product already exists among the establishment's products (matched by exact name).
  /// </summary>
  public bool IsExisting
  {
    get
    {
      return ExistingProduct is not null;
    }
  }

  /// <summary>
  /// True when the import will update an existing product.
  /// </summary>
  public bool WillUpdate
  {
    get
    {
      return IsExisting && UpdateExisting;
    }
  }

  /// <summary>
  /// True when the product will be imported: the line is selected and has a price.
  /// </summary>
  public bool IsRetained
  {
    // A selected line without a positive price is not imported, whatever UpdateExisting says.
    get
    {
      return IsSelected && HasPrice;
    }
  }
}
