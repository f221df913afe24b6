using System;
using System.Collections.Generic;
using System.Linq;

namespace Brimera.Objects.Promotions
{
  // La vente qui va bénéficier des promotions : la vente elle-même et toutes ses lignes.
  public sealed class PromoTicket
  {
    // L'horloge utilisée pendant le calcul.
    public Func<DateTime> Now { get; set; } = () => DateTime.Now;

    // Le générateur d'identifiants : Guid.NewGuid par défaut, remplaçable pour les tests.
    public Func<Guid> NewId { get; set; } = Guid.NewGuid;

    // La vente qui va bénéficier des promotions.
    public PromoTicket(SalesOrder order,
                       IEnumerable<SalesOrderDetail> rootLines,
                       IPromoCatalog catalog,
                       string userLogin,
                       string posMachineName)
    {
      // Lines is filled depth first, each parent before its children.
      Order = order;
      Catalog = catalog;
      UserLogin = userLogin;
      PosMachineName = posMachineName;
      Lines = new List<SalesOrderDetail>();
      // A null root list gives an empty ticket.
      foreach (SalesOrderDetail root in rootLines ?? Enumerable.Empty<SalesOrderDetail>())
        Flatten(root);
    }

    // La vente sur laquelle les promotions seront appliquées.
    public SalesOrder Order { get; }

    // Le catalogue des promotions.
    public IPromoCatalog Catalog { get; }

    public string UserLogin { get; }

    public string PosMachineName { get; }

    // Toutes les lignes de la vente, racines et filles, mises à plat.
    public List<SalesOrderDetail> Lines { get; }

    /// <summary>
    /// Recursion depth equals tree depth; a cycle in SalesOrderDetails would never end.
    /// </summary>
    private void Flatten(SalesOrderDetail line)
    {
      Lines.Add(line);
      // Null children are treated as none.
      foreach (SalesOrderDetail child in line.SalesOrderDetails ?? new SalesOrderDetail[0])
        Flatten(child);
    }

    // Les filles d'une ligne.
    public List<SalesOrderDetail> ChildrenOf(SalesOrderDetail line)
    {
      // Scans every line on each call.
      return Lines.Where(l => l.ParentSalesOrderDetailId == line.SalesOrderDetailId).ToList();
    }

    // La ligne mère de cette ligne.
    public SalesOrderDetail ParentOf(SalesOrderDetail line)
    {
      if (!line.ParentSalesOrderDetailId.HasValue)
        return null;

      // Null when the parent id is not among the ticket lines.
      return Lines.FirstOrDefault(l => l.SalesOrderDetailId == line.ParentSalesOrderDetailId.Value);
    }

    // L'arbre des lignes au bon format : SalesOrderDetails de chaque ligne rempli, racines rendues dans leur ordre
    // d'origine.
    public SalesOrderDetail[] ToTree()
    {
      // Lookup built once so filling children stays linear instead of scanning Lines per line.
      ILookup<Guid, SalesOrderDetail> children = Lines.Where(l => l.ParentSalesOrderDetailId.HasValue)
                                                                  .ToLookup(l => l.ParentSalesOrderDetailId.Value);

      foreach (SalesOrderDetail line in Lines)
        line.SalesOrderDetails = children[line.SalesOrderDetailId].ToArray();

      // Lines holds roots in input order, each followed by its descendants, so roots come back in
      // their original order.
      return Lines.Where(l => !l.ParentSalesOrderDetailId.HasValue).ToArray();
    }
  }
}
