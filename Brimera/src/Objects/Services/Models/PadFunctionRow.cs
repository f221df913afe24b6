using Brimera.Objects.Pad;

namespace Brimera.Objects.Services.Models;

/// <summary>
/// One row of the function-pad editor (view model).
/// </summary>
public sealed class PadFunctionRow
{
    public bool IsVisible { get; set; } = true;
    public EPadFunction Function { get; set; }
    public string? Label { get; set; }
    public string? Color { get; set; }
    /// <summary>
    /// <see cref="Color"/> when set, otherwise the theme button role of <see cref="PadFunctionDefaults"/>.
    /// </summary>
    public string EffectiveColor =>
        !string.IsNullOrWhiteSpace(Color) ? Color! : PadFunctionDefaults.Color(Function);
    /// <summary>
    /// First grid build, the slots at the top of the pad are shown by default.
    /// </summary>
    public static List<PadFunctionRow> Build(List<PadFunctionConfig>? stored)
    {
        // A null stored list is treated like an empty one, which turns on the default visibility
        // below.
        stored ??= new List<PadFunctionConfig>();
        var rows = stored
            .Where(setting => PadFunctionDefaults.Order.Contains(setting.Function))
            .OrderBy(setting => setting.Position)
            .Select(setting =>
                new PadFunctionRow
                {
                    Function = setting.Function,
                    Label = setting.Label,
                    Color = setting.Color,
                })
            .ToList();
        // Functions missing from storage are appended after the stored ones, in default order.
        foreach (var function in PadFunctionDefaults.Order)
        {
            if (rows.Any(row => row.Function == function))
            {
                continue;
            }

            rows.Add(new PadFunctionRow
            {
                Function = function,
                IsVisible = stored.Count == 0 && PadFunctionDefaults.IsShownByDefault(function),
            });
        }

        return rows;
    }
    /// <summary>
    /// Position written on save is the row index, display order is exactly the grid order.
    /// </summary>
    public static List<PadFunctionConfig> ToFunctions(List<PadFunctionRow> rows) =>
        rows.Where(row => row.IsVisible)
            .Select((row, position) => new PadFunctionConfig
            {
                Function = row.Function,
                Position = position,
                Label = string.IsNullOrWhiteSpace(row.Label) ? null : row.Label,
                Color = string.IsNullOrWhiteSpace(row.Color) ? null : row.Color,
            })
            .ToList();
    /// <summary>
    /// Moves by swapping with the neighbour at index + offset; a target outside the list leaves it
    /// unchanged, e.g. moving row 0 by -1 does nothing. The index itself is not checked.
    /// </summary>
    public static void Move(List<PadFunctionRow> rows, int index, int offset)
    {
        var other = index + offset;
        if (other < 0 || other >= rows.Count)
        {
            return;
        }

        (rows[index], rows[other]) = (rows[other], rows[index]);
    }
}
