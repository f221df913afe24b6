/*
 * A named operator with the time ranges attached to it.
 */
namespace Brimera.BookTable.DTO.Model;

public class Operator
{
    public string Name { get; set; } = string.Empty;

    public IEnumerable<TimeRange> TimeRanges { get; set; } = [];
}
