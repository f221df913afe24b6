using System.Linq;

namespace Brimera.CarreWebComponents.BackOffice.Stats;

/// <summary>
/// C est la disposition du tableau de bord des statistiques : l ordre des tuiles, leur taille et leur visibilite.
/// </summary>
public sealed record StatsBoardLayout(StatsBoardMode Mode, IReadOnlyList<StatsTilePlace> Tiles)
{
    /// <summary>
    /// Tile ids are joined with ':' in Serialize and split on ':' in Parse, so no id may contain
    /// ':'.
    /// </summary>
    public const string Keys = "keys";
    public const string Flop = "flop";
    public const string Anomalies = "anomalies";
    public const string Services = "services";
    public const string CashGaps = "cash-gaps";
    /// <summary>
    /// Parse returns Default for any stored list whose first row differs from this value, so
    /// changing it resets every saved layout.
    /// </summary>
    private const string Version = "v2";

    /// <summary>C est la liste de toutes les tuiles connues, avec leur sujet, leur taille et leur visibilite d origine.</summary>
    public static readonly IReadOnlyList<StatsTileDefinition> Catalog =
    [
        new(Keys, StatsBoardFamily.Sales, StatsTileSize.Wide, true),
        new("break-even", StatsBoardFamily.Management, StatsTileSize.Small, true),
        new("target", StatsBoardFamily.Management, StatsTileSize.Small, true),
        new("prime-cost", StatsBoardFamily.Management, StatsTileSize.Small, true),
        new("result", StatsBoardFamily.Management, StatsTileSize.Small, false),
        new("payroll-ratio", StatsBoardFamily.Management, StatsTileSize.Small, false),
        new("payment-costs", StatsBoardFamily.Management, StatsTileSize.Small, false),
        new("channels", StatsBoardFamily.Management, StatsTileSize.Small, false),
        new("fill", StatsBoardFamily.Management, StatsTileSize.Small, false),
        new("square-meter", StatsBoardFamily.Management, StatsTileSize.Small, false),
        new("hour-revenue", StatsBoardFamily.Management, StatsTileSize.Small, false),
        new("months", StatsBoardFamily.Sales, StatsTileSize.Large, true),
        new("hours", StatsBoardFamily.Sales, StatsTileSize.Wide, true),
        new("weekdays", StatsBoardFamily.Sales, StatsTileSize.Wide, true),
        new("costs", StatsBoardFamily.Losts, StatsTileSize.Small, true),
        new("top", StatsBoardFamily.Sales, StatsTileSize.Small, true),
        new("split-payments", StatsBoardFamily.Splits, StatsTileSize.Small, true),
        new("split-vat", StatsBoardFamily.Splits, StatsTileSize.Small, true),
        new(Anomalies, StatsBoardFamily.Anomalies, StatsTileSize.Small, true),
        new(Flop, StatsBoardFamily.Sales, StatsTileSize.Small, false),
        new("sales", StatsBoardFamily.Sales, StatsTileSize.Small, false),
        new("losts", StatsBoardFamily.Losts, StatsTileSize.Small, false),
        new("split-categories", StatsBoardFamily.Splits, StatsTileSize.Small, false),
        new("split-salestypes", StatsBoardFamily.Splits, StatsTileSize.Small, false),
        new("split-sellers", StatsBoardFamily.Splits, StatsTileSize.Small, false),
        new("tables", StatsBoardFamily.Operations, StatsTileSize.Small, false),
        new("customers", StatsBoardFamily.Operations, StatsTileSize.Small, false),
        new(Services, StatsBoardFamily.Sales, StatsTileSize.Small, false),
        new("durations", StatsBoardFamily.Operations, StatsTileSize.Small, false),
        new("split-creators", StatsBoardFamily.Splits, StatsTileSize.Small, false),
        new("split-channels", StatsBoardFamily.Splits, StatsTileSize.Small, false),
        new(CashGaps, StatsBoardFamily.Anomalies, StatsTileSize.Small, false)
    ];

    /// <summary>C est la disposition par defaut.</summary>
    public static StatsBoardLayout Default { get; } =
        new(StatsBoardMode.Simple, [.. Catalog.Select(t => new StatsTilePlace(t.Id, t.Visible, t.Size))]);

    /// <summary>C est la famille d une tuile, pour la regrouper par sujet dans une liste.</summary>
    public static StatsBoardFamily FamilyOf(string id)
        => Catalog.FirstOrDefault(t => t.Id == id)?.Family ?? StatsBoardFamily.Sales;

    /// <summary>C est vrai si la tuile est placee et visible.</summary>
    public bool IsVisible(string id)
        => Tiles.Any(t => t.Id == id && t.Visible);

    /// <summary>C est la meme disposition avec la visibilite changee.</summary>
    public StatsBoardLayout Toggle(string id) => Replace(id, t => t with { Visible = !t.Visible });

    /// <summary>C est la meme disposition avec la taille changee.</summary>
    public StatsBoardLayout Resize(string id, StatsTileSize size) => Replace(id, t => t with { Size = size });

    /// <summary>C est la meme disposition avec la tuile recule ou avance d un cran.</summary>
    public StatsBoardLayout Move(string id, int offset)
    {
        // Swaps with the tile offset places away. For example, index 2 with offset -1 swaps with
        // index 1. An unknown id or an out-of-range target returns this unchanged.
        var index = IndexOf(id);
        var target = index + offset;
        if (index < 0 || target < 0 || target >= Tiles.Count)
        {
            return this;
        }

        // The copy keeps the current instance unchanged.
        var tiles = Tiles.ToList();
        (tiles[index], tiles[target]) = (tiles[target], tiles[index]);
        return this with { Tiles = tiles };
    }

    /// <summary>C est la disposition avec la tuile deplacee a l endroit ou une autre se trouve.</summary>
    public StatsBoardLayout MoveTo(string id, string target)
    {
        // An unknown id or target, or the same tile on both sides, returns this unchanged.
        var from = IndexOf(id);
        var to = IndexOf(target);
        if (from < 0 || to < 0 || from == to)
        {
            return this;
        }

        var tiles = Tiles.ToList();
        var tile = tiles[from];
        // The tile is removed before inserting, so moving forward lands it after the target and
        // moving backward lands it before. For example, [A,B,C,D] with B moved to D gives
        // [A,C,D,B], and D moved to B gives [A,D,B,C].
        tiles.RemoveAt(from);
        tiles.Insert(to, tile);
        return this with { Tiles = tiles };
    }

    /// <summary>C est la disposition sous forme de chaines stables : la version, le mode, puis une par tuile.</summary>
    public IReadOnlyList<string> Serialize()
    {
        var rows = new List<string> { Version, Mode.ToString() };
        // Each row reads id:visible:size, for example "keys:1:Wide". The mode and size names must
        // parse back with Enum.TryParse.
        rows.AddRange(Tiles.Select(t => $"{t.Id}:{(t.Visible ? 1 : 0)}:{t.Size}"));
        return rows;
    }

    /// <summary>C est la disposition relue ; la disposition par defaut si elle est illisible, les tuiles
    /// manquantes ajoutees a la fin.</summary>
    public static StatsBoardLayout Parse(IReadOnlyList<string>? stored)
    {
        // The list needs at least the version row and a readable mode. Otherwise the whole layout
        // falls back to Default.
        if (stored is null || stored.Count < 2 || stored[0] != Version
            || !Enum.TryParse<StatsBoardMode>(stored[1], out var mode))
        {
            return Default;
        }

        var tiles = new List<StatsTilePlace>();
        foreach (var row in stored.Skip(2).Select(r => r.Split(':')))
        {
            // Rows without exactly three parts are skipped rather than failing the whole layout.
            if (row is not { Length: 3 })
            {
                continue;
            }

            var id = row[0];
            // Any value other than "1" means hidden.
            var visible = row[1] == "1";
            // Ids no longer in Catalog are dropped. For duplicates, the first row wins. A tile
            // with an unreadable size is skipped and later comes back with its catalog defaults.
            if (!Catalog.Any(t => t.Id == id) || tiles.Any(t => t.Id == id)
                || !Enum.TryParse<StatsTileSize>(row[2], out var size))
            {
                continue;
            }

            tiles.Add(new StatsTilePlace(id, visible, size));
        }

        // Every catalog tile ends up placed exactly once. Missing ones take their catalog
        // visibility and size.
        tiles.AddRange(Catalog
            .Where(c => tiles.All(t => t.Id != c.Id))
            .Select(c => new StatsTilePlace(c.Id, c.Visible, c.Size)));

        return new StatsBoardLayout(mode, tiles);
    }

    private int IndexOf(string id)
    {
        for (var i = 0; i < Tiles.Count; i++)
        {
            if (Tiles[i].Id == id)
            {
                return i;
            }
        }
        return -1;
    }

    /// <summary>
    /// An id that is not placed leaves the tiles as they were, but still returns a new list.
    /// </summary>
    private StatsBoardLayout Replace(string id, Func<StatsTilePlace, StatsTilePlace> change)
        => this with { Tiles = Tiles.Select(t => t.Id == id ? change(t) : t).ToList() };
}
