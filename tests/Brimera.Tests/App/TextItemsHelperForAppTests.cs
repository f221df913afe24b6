using Brimera.Objects.Services;
using SelvoLio.BusinessServices;
using Xunit;

namespace Brimera.Tests.App;

/// <summary>The printer calibration page: each test row fills exactly one receipt line at its font size.</summary>
public class TextItemsHelperForAppTests
{
    [Fact]
    public void CalibrationPage_EachRowIsOneFullLineAtItsSize()
    {
        var rows = TextItemsHelperForApp.Default.GetTextItemsForTestWidth().Skip(1).ToList();

        Assert.Equal(13, rows.Count);
        Assert.All(rows, row => Assert.Equal(TextItemsEscPosHelper.GetMaxCharsPerLine(row.FontSize), row.Text.Length));
    }
}
