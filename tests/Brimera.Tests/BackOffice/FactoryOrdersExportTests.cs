/*
 * Checks that a factory order sheet covering several days is named after its first and last day.
 * With three site columns, its PDF prints in landscape.
 */
using Brimera.CarreWebComponents.BackOffice.Stores;
using Brimera.TechnicalServices;
using Xunit;

namespace Brimera.Tests.BackOffice;

public class FactoryOrdersExportTests
{
    [Fact]
    public void PeriodSheetIsNamedByItsDaysAndPrintsLandscapeBeyondTwoSites()
    {
        FactoryOrderColumn[] sites = [new("A", "A"), new("B", "B"), new("C", "C")];
        var sheet = new FactoryOrderSheet(new DateTime(2026, 12, 1), new DateTime(2026, 12, 3), sites, [], ["PARIS"], true, DateTime.Now);

        Assert.Equal("2026-12-01_2026-12-03-Préparation commandes avec variation.pdf", FactoryOrdersExport.FileName(sheet, "pdf"));
        // The translator key => key leaves labels as they are.
        Assert.Equal(PdfPageOrientation.Landscape, FactoryOrdersExport.Pdf(sheet, key => key).PageSettings.Orientation);
    }
}
