/*
 * Checks several web-side helpers: build info split from the assembly's informational version,
 * change detection on the establishment header, how the cash book treats and exports its cash
 * line, and the culture provider.
 */
using System.Globalization;
using System.Reflection;
using System.Text;
using Brimera.Blazor.Core.Build;
using Brimera.CarreWebComponents.BackOffice.CashBook;
using Brimera.Infrastructure.Web.Localization;
using Brimera.Objects;
using Microsoft.JSInterop;
using Xunit;

namespace Brimera.Tests.Web;

public class WebJobsTests
{
    [Fact]
    public void BuildInfoSplitsTheVersionFromTheSourceRevision()
    {
        // The test assembly's own attribute is used, so the expected values are derived at run
        // time rather than fixed.
        Assembly assembly = typeof(WebJobsTests).Assembly;
        string informational = assembly.GetCustomAttribute<AssemblyInformationalVersionAttribute>()!.InformationalVersion;

        var build = new BuildInfo(assembly);

        // The version is the part before '+', for instance "1.2.3" from "1.2.3+abc1234…".
        Assert.Equal(informational.Split('+')[0], build.Version);
        // IsKnown is true only when a '+' suffix is present.
        Assert.Equal(informational.Contains('+'), build.IsKnown);
        if (build.IsKnown)
            Assert.StartsWith(build.Revision![..7], build.Line("modifié"));
    }

    [Fact]
    public void EstablishmentHeaderChangesOnAnyPrintedField()
    {
        var saved = new BusinessEntityHeader { Name = "Chez Lia", AltId1 = "123", City = "Lyon" };
        var same = new BusinessEntityHeader { Name = "Chez Lia", AltId1 = "123", City = "Lyon" };
        var moved = new BusinessEntityHeader { Name = "Chez Lia", AltId1 = "123", City = "Lyon", AddressAdditionalInfo = "Bât. B" };

        Assert.False(same.HasChanges(saved));
        // HasChanges compares field values: equal fields give false, and AddressAdditionalInfo
        // alone is enough to give true.
        Assert.True(moved.HasChanges(saved));
    }

    [Fact]
    public void CashBookCountsHandAndAutomateCashAsItsCashLine()
    {
        Assert.True(PaymentType.IsESPInCashBook("ESP"));
        // Matching ignores case and also accepts "esp auto"; "CB" is not cash.
        Assert.True(PaymentType.IsESPInCashBook("esp auto"));
        Assert.False(PaymentType.IsESPInCashBook("CB"));
    }

    [Fact]
    public void CashBookCsvPutsTheHeaderFirstThenCashBeforeOtherTypesOfTheSameDay()
    {
        var month = new CashBookMonth { Year = 2026, Month = 7 };
        month.Lines.Add(new CashBookMonthLine { Date = new DateTime(2026, 7, 2), Type = "CB", Balance = 40m });
        // CB is added before ESP on the same date.
        month.Lines.Add(new CashBookMonthLine { Date = new DateTime(2026, 7, 2), Type = "ESP", Balance = 130m });

        byte[] csv = CashBookExport.Csv(month);

        // The file begins with the UTF-8 byte order mark.
        Assert.Equal(new UTF8Encoding(true).GetPreamble(), csv[..3]);
        // Empty entries are removed, so a trailing line break does not count as a line.
        string[] lines = Encoding.UTF8.GetString(csv[3..]).Split("\r\n", StringSplitOptions.RemoveEmptyEntries);
        Assert.Equal(3, lines.Length);
        Assert.StartsWith("DATE;COMPTAGE;MODE", lines[0]);
        // ESP comes before CB despite the insertion order.
        Assert.Contains(";ESP;", lines[1]);
        Assert.Contains(";CB;", lines[2]);
    }

    /// <summary>A browser whose storage keeps nothing.</summary>
    private sealed class NoStorage : IJSRuntime
    {
        /// <summary>
        /// Every call returns the default value, so nothing is read back from storage.
        /// </summary>
        public ValueTask<TValue> InvokeAsync<TValue>(string identifier, object?[]? args) => default;
        public ValueTask<TValue> InvokeAsync<TValue>(string identifier, CancellationToken cancellationToken, object?[]? args) => default;
    }

    [Fact]
    public void CultureProviderSetsTheFormattingCultureWhenItsLanguageIsAlreadyTheCurrentOne()
    {
        // The thread's cultures are saved so the finally block can restore them.
        CultureInfo culture = CultureInfo.CurrentCulture, uiCulture = CultureInfo.CurrentUICulture;
        try
        {
            new CultureProvider(new NoStorage()).SetCulture("es-ES");
            // Another user's request, still in the server's culture, asks for the same language.
            CultureInfo.CurrentCulture = CultureInfo.CurrentUICulture = CultureInfo.InvariantCulture;
            // A fresh provider, asked for the language that was just set, must still set both
            // cultures on this thread.
            new CultureProvider(new NoStorage()).SetCulture("es-ES");

            Assert.Equal("es-ES", CultureInfo.CurrentCulture.Name);
            Assert.Equal("es-ES", CultureInfo.CurrentUICulture.Name);
        }
        finally
        {
            // This runs before the restore, since SetCulture itself changes the current cultures
            // and would otherwise override the restored ones.
            new CultureProvider(new NoStorage()).SetCulture("fr-FR");
            CultureInfo.CurrentCulture = culture;
            CultureInfo.CurrentUICulture = uiCulture;
        }
    }
}
