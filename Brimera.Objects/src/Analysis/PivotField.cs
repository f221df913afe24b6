using System.Collections.Generic;

namespace Brimera.Objects.Analysis
{
    /// <summary>A field of a pivot table: its key among the row cells and the label it shows.</summary>
    public record PivotField(string Key, string LabelKey);

    /// <summary>
    /// The values a field offers in its selection list: at most PivotEngine.MaxFilterValues of
    /// them, Total counting all that were found and Capped telling that the list was cut.
    /// </summary>
    public class FieldValues
    {
        public List<string> Values { get; } = new List<string>();
        public int Total { get; set; }
        public bool Capped { get; set; }
    }
}
