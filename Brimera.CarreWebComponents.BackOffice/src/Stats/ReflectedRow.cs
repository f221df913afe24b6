using System.Globalization;
using System.Reflection;
using Brimera.Objects.Analysis;

namespace Brimera.CarreWebComponents.BackOffice.Stats;

/// <summary>
/// Une ligne d'export lue par réflexion : ses propriétés sont ses champs, sous leur nom. Les champs
/// « __ » se calculent ici : <c>__origine</c> (la caisse d'où vient la ligne), <c>__date</c>,
/// <c>__jour</c>, <c>__jourSemaine</c> et <c>__heure</c> (de la date de la ligne), <c>__nombre</c> (1).
/// </summary>
public sealed class ReflectedRow(object line, string origin) : IPivotRow
{
    /// <summary>The line's own date, in this order: closed, archived, created, begun.</summary>
    private static readonly string[] S_DateKeys = ["ClosedDate", "ArchivedDate", "CreateDate", "BeginDate"];

    public object Raw(string key) => key switch
    {
        "__origine" => origin,
        "__date" or "__jour" or "__jourSemaine" or "__heure" => Date,
        _ => Property(key)?.GetValue(line),
    };

    /// <summary>A sortable label: a date by its part, a number formatted, blank as N/A.</summary>
    public string Dimension(string key)
    {
        var value = Raw(key);
        if (value is DateTime date)
        {
            return key switch
            {
                "__jourSemaine" => CultureInfo.CurrentCulture.DateTimeFormat.GetDayName(date.DayOfWeek).ToUpper(CultureInfo.CurrentCulture),
                "__heure" => date.ToString("HH", CultureInfo.InvariantCulture) + "h",
                _ => date.ToString("dd/MM/yyyy", CultureInfo.InvariantCulture),
            };
        }
        var text = Text(value);
        return string.IsNullOrWhiteSpace(text) ? PivotTable.Missing : text;
    }

    public decimal Measure(string key)
    {
        if (key == PivotCatalog.Count)
        {
            return 1m;
        }
        // Non-numeric or empty fields add 0, so they never break a total.
        return Raw(key) switch
        {
            decimal number => number,
            double or float or int or long or short => Convert.ToDecimal(Raw(key), CultureInfo.InvariantCulture),
            _ => 0m,
        };
    }

    /// <summary>The grid's text: a date with its time when it has one, a number formatted.</summary>
    public string Cell(string key) => Raw(key) switch
    {
        DateTime date when key is "__jour" or "__jourSemaine" or "__heure" => Dimension(key),
        DateTime date => date.TimeOfDay == TimeSpan.Zero
            ? date.ToString("dd/MM/yyyy", CultureInfo.InvariantCulture)
            : date.ToString("dd/MM/yyyy HH:mm", CultureInfo.InvariantCulture),
        var other => Text(other),
    };

    private DateTime? Date => S_DateKeys.Select(name => Property(name)?.GetValue(line)).OfType<DateTime>().FirstOrDefault() is var date && date != default ? date : null;

    private PropertyInfo? Property(string name) => line.GetType().GetProperty(name, BindingFlags.Public | BindingFlags.Instance);

    private static string Text(object? value) => value switch
    {
        null => string.Empty,
        decimal number => number.ToString("0.##", CultureInfo.CurrentCulture),
        double or float => Convert.ToDecimal(value, CultureInfo.InvariantCulture).ToString("0.##", CultureInfo.CurrentCulture),
        _ => Convert.ToString(value, CultureInfo.CurrentCulture) ?? string.Empty,
    };
}
