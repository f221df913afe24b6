using SelvoLio.Converters;
using Xunit;

namespace Brimera.Tests.App;

/// <summary>The product form's printer column: stored location keys shown under the printers' names.</summary>
public class PrinterNameConverterTests
{
    [Fact]
    public void Convert_ListOfLocations_GivesEachPrinterName_AndNoneShowsBlank()
    {
        Assert.Equal("CUISINE 1, BAR 2", PrinterNameConverter.Convert("KitchenPrinter1, BarPrinter2"));
        Assert.Equal(string.Empty, PrinterNameConverter.Convert("None"));
    }
}
