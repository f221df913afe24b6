using Brimera.Objects.Analysis;

namespace Brimera.CarreWebComponents.BackOffice.Stats;

/// <summary>
/// Les exports XLSX de l'analyse : les mêmes tableaux que les CSV de <see cref="PivotEngine"/>,
/// les montants en nombres (blanc où le pivot n'a pas de valeur).
/// </summary>
public static class PivotExports
{
    /// <summary>Le pivot : libellé de ligne, une colonne par colonne croisée, TOTAL ; puis la ligne TOTAL du moteur.</summary>
    public static byte[] PivotXlsx(PivotResult pivot, string sheet, string rowLabel, string totalLabel, bool monetary)
    {
        IReadOnlyList<XlsxCell> Line(string label, List<decimal?> values)
            => [new XlsxCell(label), .. values.Select(value => new XlsxCell(value, monetary))];

        var rows = pivot.Rows.Select(line => Line(line.Row, PivotEngine.PivotValues(pivot, line.Values, line.Total))).ToList();
        rows.Add(Line(totalLabel, PivotEngine.PivotValues(pivot, pivot.ColumnTotals, pivot.Total)));
        return XlsxWriter.Write(sheet, PivotEngine.PivotHeader(pivot, rowLabel, totalLabel), rows);
    }

    /// <summary>L'exploration : les lignes telles qu'affichées, dans les colonnes visibles.</summary>
    public static byte[] ExploreXlsx(string sheet, IReadOnlyList<PivotField> columns, IReadOnlyList<string> header, ExploreResult explore)
        => XlsxWriter.Write(sheet, header,
            explore.Rows.Select(row => (IReadOnlyList<XlsxCell>)row.Take(columns.Count).Select(cell => new XlsxCell(cell)).ToList()));
}
