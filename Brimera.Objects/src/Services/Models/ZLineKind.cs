namespace Brimera.Objects.Services.Models
{
    /// <summary>
    /// Kind of a printed report line; tells the printer how to format it.
    /// </summary>
    public enum ZLineKind
    {
        /// <summary>
        /// Implicit values; the printer chooses the formatting from the kind.
        /// </summary>
        Title,
        Total,
        Group,
        Row,
        Heading,
        Note,
        Blank,
        Columns,
        ColumnsBold,
        Plain
    }
}
