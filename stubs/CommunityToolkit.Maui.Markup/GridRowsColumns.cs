// Stand-in for the CommunityToolkit.Maui.Markup package, which no registry here serves: grid
// placement and row/column definitions for views built in C#. An enum value stands for its
// number. Holds only what the app calls.
using Microsoft.Maui.Controls;

namespace CommunityToolkit.Maui.Markup;

public static class GridRowsColumns
{
    public static GridLength Auto => GridLength.Auto;

    public static GridLength Star => GridLength.Star;

    public static class Rows
    {
        public static RowDefinitionCollection Define(params GridLength[] heights) =>
            new(heights.Select(h => new RowDefinition(h)).ToArray());

        /// <summary>Rows named by an enum, in the enum's order.</summary>
        public static RowDefinitionCollection Define(params (Enum row, GridLength height)[] rows) =>
            Define(rows.OrderBy(r => Convert.ToInt32(r.row)).Select(r => r.height).ToArray());
    }

    public static class Columns
    {
        public static ColumnDefinitionCollection Define(params GridLength[] widths) =>
            new(widths.Select(w => new ColumnDefinition(w)).ToArray());

        /// <summary>Columns named by an enum, in the enum's order.</summary>
        public static ColumnDefinitionCollection Define(params (Enum column, GridLength width)[] columns) =>
            Define(columns.OrderBy(c => Convert.ToInt32(c.column)).Select(c => c.width).ToArray());
    }
}

public static class GridExtensions
{
    public static TBindable Row<TBindable>(this TBindable bindable, int row) where TBindable : BindableObject
    {
        Grid.SetRow(bindable, row);
        return bindable;
    }

    public static TBindable Row<TBindable>(this TBindable bindable, Enum row) where TBindable : BindableObject =>
        bindable.Row(Convert.ToInt32(row));

    public static TBindable Column<TBindable>(this TBindable bindable, int column) where TBindable : BindableObject
    {
        Grid.SetColumn(bindable, column);
        return bindable;
    }

    public static TBindable Column<TBindable>(this TBindable bindable, Enum column) where TBindable : BindableObject =>
        bindable.Column(Convert.ToInt32(column));

    public static TBindable RowSpan<TBindable>(this TBindable bindable, int span) where TBindable : BindableObject
    {
        Grid.SetRowSpan(bindable, span);
        return bindable;
    }

    public static TBindable ColumnSpan<TBindable>(this TBindable bindable, int span) where TBindable : BindableObject
    {
        Grid.SetColumnSpan(bindable, span);
        return bindable;
    }
}
