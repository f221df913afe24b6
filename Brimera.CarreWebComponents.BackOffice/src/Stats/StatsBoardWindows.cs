namespace Brimera.CarreWebComponents.BackOffice.Stats;

// ---------------------------------------------------------------------------
// How one reading of the board lines three windows up, and how each figure it
// shows is taken out of them.
//
// `Money` is the figure that can be priced two ways, so the caller hands both
// readings of it: TTC, or HT when `Ht` is on. When a window cannot state HT
// the figure is absent rather than the other reading's number. `Figure` is the
// same cross-window shape for every other reading.
// ---------------------------------------------------------------------------

using Brimera.Objects.Api.Universal.Payloads;

/// <summary>
/// The formatting of a figure on the board: the number as a string in the
/// current culture, and the unit that goes with it.
/// </summary>
public static class StatsBoardFormat
{
  /// <summary>
  /// One figure and its unit: the number, then the currency or the unit.
  /// A missing figure reads as "N/A".
  /// </summary>
  public static (string Value, string? Suffix) Value(decimal? value, StatsFigureKind kind,
    string? currency) => value is not { } v ? ("N/A", null) : kind switch
    {
      StatsFigureKind.Money => (v.ToString("N2", System.Globalization.CultureInfo.CurrentCulture), currency),
      StatsFigureKind.Percent => (v.ToString("0.#", System.Globalization.CultureInfo.CurrentCulture), "%"),
      StatsFigureKind.Minutes => (v.ToString("N0", System.Globalization.CultureInfo.CurrentCulture), "min"),
      _ => (v.ToString("#,0.#", System.Globalization.CultureInfo.CurrentCulture), null)
    };
}

/// <summary>
/// A null Previous or LastYear window leaves that column without a figure instead of showing zero.
/// </summary>
public sealed record StatsBoardWindows(WindowSummary? Current, WindowSummary? Previous, WindowSummary? LastYear,
  bool Ht = false)
{
  /// <summary>
  /// The most shares a split names on its own; the rest are summed into one
  /// share under the caller's "other" label.
  /// </summary>
  public const int MaxShares = 6;

  /// <summary>
  /// Whether a window carries the pre-tax axis at all: a summary with no
  /// <c>VatRates</c> cannot state HT.
  /// </summary>
  public static bool CarriesHt(WindowSummary w) => w.VatRates is not null;

  /// <summary>
  /// A total either side of tax, behind whichever one is on: TTC when it is
  /// off, HT when it is on. A window that cannot state HT reads as no figure
  /// at all rather than the other reading's number.
  /// </summary>
  public StatsFigure Money(string label, Func<WindowSummary, decimal?> ttc, Func<WindowSummary, decimal?>? ht = null,
    bool upIsGood = true, string? icon = null) => Figure(label, x => Ht
    ? CarriesHt(x) ? ht?.Invoke(x) : default(decimal?)
    : ttc(x), StatsFigureKind.Money, upIsGood, icon);

  /// <summary>
  /// One reading across the three windows this board carries: the current
  /// window, the one it is measured against, and the same window last year.
  /// A missing comparison window gives no figure for it.
  /// </summary>
  public StatsFigure Figure(string label, Func<WindowSummary, decimal?> read,
    StatsFigureKind kind = StatsFigureKind.Money, bool upIsGood = true, string? icon = null) =>
    new(label, read(Current),
    Previous is null ? null : read(Previous),
    LastYear is null ? null : read(LastYear),
    kind, upIsGood, icon);

  /// <summary>
  /// A card for a figure that cannot be stated at all, reading as "nothing to
  /// show" rather than as zero.
  /// </summary>
  public static StatsFigure NotAvailable(string label, StatsFigureKind kind = StatsFigureKind.Money) =>
    new(label, null, null, null, kind, true);

  /// <summary>
  /// The TTC sum of the rows carrying the given name, or null when there is no
  /// list at all.
  /// </summary>
  public static decimal? Named(IEnumerable<NamedSummary>? rows, string name) =>
    rows?.Where(r => r.Name == name).Sum(r => r.Ttc);

  /// <summary>
  /// The slices of a whole, one figure each across the three windows: the
  /// largest positive slices by name, the rest of the positive ones summed
  /// under <paramref name="otherLabel"/>, and every negative slice on its own
  /// after them. Each named or summed slice carries its share of the current
  /// window's total. When <paramref name="sales"/> and <see cref="Ht"/> are
  /// both on, the slices are read from <paramref name="partsHt"/>.
  /// </summary>
  public IReadOnlyList<StatsFigure> Split(Func<WindowSummary, IReadOnlyDictionary<string, decimal>?> parts,
    string otherLabel, Func<string, int, string?> color, bool sales = true,
    Func<WindowSummary, IReadOnlyDictionary<string, decimal>?>? partsHt = null)
  {
    // HT applies only to sales splits, so a non-sales split always reads its parts as given.
    var scaleHt = Ht && sales;
    // Only the naming window falls back to the TTC parts when no HT reader is given. The
    // per-window shares below do not fall back.
    IReadOnlyDictionary<string, decimal>? source(WindowSummary w) => scaleHt && CarriesHt(w)
      ? partsHt?.Invoke(w) ?? parts(w) : parts(w);
    // A current window with no parts yields an empty list, since ranking is taken from the current
    // window alone.
    var shaped = source(Current) ?? new Dictionary<string, decimal>();
    // Zero-valued keys are neither ranked nor negative. They count only inside the "other" sum,
    // which appears only on overflow.
    var named = shaped.Where(p => p.Value > 0).OrderByDescending(p => p.Value)
      .Select(p => p.Key).ToList();
    // Only what reads as a positive slice is ranked; anything reported with a
    // sign against it is named on its own below.
    var negatives = shaped.Where(p => p.Value < 0).OrderBy(p => p.Value)
      .Select(p => p.Key).ToList();
    // For example, with eight positive names the six largest are kept, and the other two are
    // summed into the "other" slice.
    var overflowing = named.Count > MaxShares;
    if (overflowing) named = named.Slice(0, MaxShares);

    // In HT mode a window without VAT rates gives no share at all, not its TTC parts. This keeps
    // one column from mixing HT and TTC figures.
    decimal? share(WindowSummary? w, string? name) => w is null ? null
      : (scaleHt ? (CarriesHt(w) ? partsHt?.Invoke(w) : null) : parts(w)) is { } p
        ? name is null
          // Unnamed: whatever this window had that was not named above.
          ? p.Where(x => !named.Contains(x.Key) && !negatives.Contains(x.Key)).Sum(x => x.Value)
          : p.GetValueOrDefault(name)
        : null;
    // This is the named slice's current-window value, and the total is built from these values.
    decimal? sharedOut(string n) => share(Current, n);

    // The total is the positive named slices plus "other", with negatives left out, so the
    // positive percentages add up to about 100. For example, named slices of 60 and 30 with no
    // overflow give a total of 90, and the 60 slice shows 66.7%.
    var total = named.Sum(n => sharedOut(n)).GetValueOrDefault() + (overflowing ? share(Current, null) ?? 0 : 0);
    // A blank key is shown as "?" but is still looked up by its own key.
    IReadOnlyList<StatsFigure> figures = [.. named.Select((n, rank) => figure(string.IsNullOrWhiteSpace(n) ? "?" : n, n, rank)),
      .. (overflowing ? [figure(otherLabel, null, -1)] : Enumerable.Empty<StatsFigure>()),
      // Negative slices come after every positive one.
      .. negatives.Select(n => figure(string.IsNullOrWhiteSpace(n) ? "?" : n, n, -1))];
    return figures;

    // The "other" slice and every negative slice pass rank -1 to the color callback. The "other"
    // slice is colored under the other label's name.
    StatsFigure figure(string label, string? name, int rank)
    {
      // A name the current window lacks reads as 0, while a window with no parts at all reads as
      // null.
      var here = share(Current, name);
      return new StatsFigure(label, here, share(Previous, name),
        share(LastYear, name), StatsFigureKind.Money, UpIsGood: true)
      {
        Detail = name is not null && negatives.Contains(name) ? "N/A"
          : total == 0 ? null : StatFormat.ShortPercent((here ?? 0m) / total * 100m),
        Color = color(name ?? otherLabel, rank)
      };
    }
  }
}
