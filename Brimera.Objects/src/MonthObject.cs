using System;

namespace Brimera.Objects
{
    /// <summary>Month dates: a month is held as the DateTime of its first day at midnight.</summary>
    public static class MonthObject
    {
        /// <summary>The earliest month, used where no month is set.</summary>
        public static DateTime MinMonth => DateTime.MinValue;

        public static DateTime GetMonthDateTime(int year, int month) => new DateTime(year, month, 1);
    }
}
