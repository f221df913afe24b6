namespace Brimera.BookTable.DTO.Model;

public class TimeRange
{
    /// <summary>
    /// Must be hh:mm.
    /// </summary>
    public string MinHour { get; set; } = string.Empty;

    /// <summary>
    /// Must be hh:mm.
    /// </summary>
    public string MaxHour { get; set; } = string.Empty;

    /// <summary>
    /// DayLeap adds days to the end: MinHour 20:00 and MaxHour 04:00 with a DayLeap of 1 ends at
    /// 04:00 on the next day.
    /// </summary>
    public DayOfWeek Day { get; set; }

    /// <summary>
    /// This is specified to add an extra offset of day when constructing dates from these hours
    /// (For a range that start at 20h and end at 4h for example,
    /// we have to extend the range of 1 day to end the range at the right place).
    /// </summary>
    public int DayLeap { get; set; }
}
