/*
 * Wraps a sales header line in ReflectedRow and checks that measures and dimensions are read by
 * property name. Names that start with two underscores are derived from ClosedDate or from the
 * origin passed in, and unknown names give N/A.
 */
using System.Globalization;
using Brimera.CarreWebComponents.BackOffice.Stats;
using Brimera.Objects;
using Xunit;

namespace Brimera.Tests.BackOffice;

public class ReflectedRowTests
{
    [Fact]
    public void ExportFieldsAreReadByNameAndTheDerivedOnesFromTheLineDate()
    {
        var line = new SalesHeaderLine { ClosedDate = new DateTime(2025, 6, 2, 14, 35, 0), TotalDue = 12.5m, SalesOrderId = "T1" };
        var row = new ReflectedRow(line, "Caisse 2");

        Assert.Equal(12.5m, row.Measure("TotalDue"));
        // The Count measure is 1 for a single row.
        Assert.Equal(1m, row.Measure(PivotCatalog.Count));
        Assert.Equal("T1", row.Dimension("SalesOrderId"));
        Assert.Equal("02/06/2025", row.Dimension("__jour"));
        Assert.Equal("14h", row.Dimension("__heure"));
        // The weekday is compared in the current culture and in upper case; 2 June 2025 is a
        // Monday.
        Assert.Equal(CultureInfo.CurrentCulture.DateTimeFormat.GetDayName(DayOfWeek.Monday).ToUpper(CultureInfo.CurrentCulture), row.Dimension("__jourSemaine"));
        Assert.Equal("Caisse 2", row.Dimension("__origine"));
        Assert.Equal("02/06/2025 14:35", row.Cell("ClosedDate"));
        Assert.Equal("N/A", row.Dimension("Unknown"));
    }
}
