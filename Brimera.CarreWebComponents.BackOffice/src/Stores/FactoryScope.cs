using Brimera.Objects;
using Brimera.Objects.api.DTO;

namespace Brimera.CarreWebComponents.BackOffice.Stores;

/// <summary>Site de production lu, avec son état, ses documents de commande et la raison éventuelle.</summary>
public sealed record FactorySiteRead(
    UserStore Store, FactorySiteState State,
    IReadOnlyList<PlanifiedSalesOrderDocument>? Documents = null,
    string? Reason = null)
{
    /// <summary>
    /// Exposed so rows and columns can be matched by the store's point-of-sale id.
    /// </summary>
    public string PosId => Store.PosId;

    /// <summary>Nom de la caisse, calculé à la construction.</summary>
    public string Name { get; init; } = CaisseName(Store);

    /// <summary>Nom de la caisse : nom de l'info, sinon nom d'affichage, sinon PosId.</summary>
    public static string CaisseName(UserStore store) =>
        store.Info?.Name is { Length: > 0 } n ? n
        : store.Info?.DisplayName ?? store.PosId;
}

/// <summary>Ligne de la matrice des commandes : un produit avec ses configurations.</summary>
public sealed class FactoryOrderRow
{
  /// <summary>Quantité par colonne de site. Null = rien commandé pour ce site.</summary>
  private readonly double?[] _Quantities;

  /// <summary>Lignes des configurations, triées par nom.</summary>
  private readonly SortedDictionary<string, FactoryOrderRow> _Configurations = new();

  /// <summary>Constructeur commun au produit et à ses configurations.</summary>
  internal FactoryOrderRow(string key, SalesOrderDetail line, string configurationName, FactoryOrderRowKind kind, int columns)
  {
    Key = key;
    ProductName = line.Name ?? string.Empty;
    ConfigurationName = configurationName;
    Category = line.ProductCategoryName ?? string.Empty;
    SubCategory = line.ProductSubCategoryName ?? string.Empty;
    Kind = kind;
    // One slot per site column, all null until Add is called; an index outside 0..columns-1
    // throws.
    _Quantities = new double?[columns];
  }

  /// <summary>Clé du produit.</summary>
  public string Key { get; }

  /// <summary>Nom du produit.</summary>
  public string ProductName { get; }

  /// <summary>Nom de la configuration, ou vide.</summary>
  public string ConfigurationName { get; }

  /// <summary>Catégorie du produit.</summary>
  public string Category { get; }

  /// <summary>Sous-catégorie du produit, ou vide.</summary>
  public string SubCategory { get; }

  /// <summary>Nature de la ligne : produit, configuration ou configuration au poids.</summary>
  public FactoryOrderRowKind Kind { get; }

  /// <summary>Quantités par colonne de site (null = rien commandé).</summary>
  public IReadOnlyList<double?> Quantities => _Quantities;

  /// <summary>Somme des quantités, null compté comme 0.</summary>
  public double Total => _Quantities.Sum(quantity => quantity ?? 0);

  /// <summary>Vrai si au moins une colonne a une quantité.</summary>
  public bool HasQuantity => _Quantities.Any(quantity => quantity.HasValue);

  /// <summary>Lignes des configurations du produit.</summary>
  public IEnumerable<FactoryOrderRow> Configurations => _Configurations.Values;

  /// <summary>Vrai si le produit a au moins une configuration nommée.</summary>
  public bool HasConfigurations => _Configurations.Keys.Any(name => name.Length > 0);

  /// <summary>Nom du produit suivi de sa configuration.</summary>
  public string FullProductName =>
    !string.IsNullOrEmpty(ConfigurationName) ? ProductName + " " + ConfigurationName : ProductName;

  /// <summary>Catégorie suivie de la sous-catégorie, sauf si elle est vide ou "AUCUNE".</summary>
  public string FullSubCategoryName =>
    !string.IsNullOrEmpty(SubCategory) && SubCategory != "AUCUNE" ? Category + " - " + SubCategory : Category;

  /// <summary>Ajoute une quantité à une colonne ; une configuration au poids compte 1.</summary>
  internal void Add(int index, double quantity) =>
    _Quantities[index] = (_Quantities[index] ?? 0) + (Kind == FactoryOrderRowKind.WeightConfiguration ? 1 : quantity);

  /// <summary>Ligne de la configuration demandée, créée au premier appel.</summary>
  internal FactoryOrderRow Configuration(SalesOrderDetail line, string name, bool isWeight)
  {
    // Rows are created lazily per configuration name; the empty name is also a valid key, which is
    // why HasConfigurations ignores it.
    if (!_Configurations.TryGetValue(name, out var configuration))
      _Configurations[name] = configuration = new FactoryOrderRow(
        Key, line, name, isWeight ? FactoryOrderRowKind.WeightConfiguration : FactoryOrderRowKind.Configuration, _Quantities.Length);
    return configuration;
  }
}

/// <summary>Groupe de lignes affiché sous un nom.</summary>
public sealed record FactoryOrderGroup(string Name, IReadOnlyList<FactoryOrderRow> Rows);
