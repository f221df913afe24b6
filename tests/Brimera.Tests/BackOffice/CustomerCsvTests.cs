/*
 * Builds a customer CSV with a semicolon separator and checks the result. The file starts with a
 * UTF-8 byte-order mark, only the status-1 account appears beside the header, and cells are made
 * safe for spreadsheets.
 */
using System.Text;
using Brimera.CarreWebComponents.BackOffice.Customers;
using Brimera.Objects;
using Xunit;

namespace Brimera.Tests.BackOffice;

public class CustomerCsvTests
{
    [Fact]
    public void ExportsActiveAccountsAsSpreadsheetSafeCells()
    {
        CustomerAccountLine[] lines =
        [
            new() { AccountNumber = "0042", Login = "DUPONT", LastName = "Dupont; fils", FirstName = "Jean", Phone1 = "0612", Description = "=SUM(A1)", Status = 1, CreateDate = new DateTime(2024, 12, 25, 14, 30, 0) },
            new() { AccountNumber = "0043", Login = "GONE", Status = 5 },
        ];

        byte[] file = CustomerCsv.Build(lines, ";");

        Assert.Equal(Encoding.UTF8.GetPreamble(), file[..3]);
        string[] rows = Encoding.UTF8.GetString(file, 3, file.Length - 3).Split(Environment.NewLine, StringSplitOptions.RemoveEmptyEntries);
        Assert.Equal(2, rows.Length);
        Assert.StartsWith("COMPTE;DATE CREATION;LOGIN;", rows[0]);
        // The cell holding the separator is quoted, number-like values such as 0042 are quoted,
        // and the formula text gets a leading apostrophe.
        Assert.Equal("\"0042\";25/12/2024 14:30:00;DUPONT;;;\"Dupont; fils\";Jean;;\"0612\";\"\";;;\"\";;'=SUM(A1)", rows[1]);
    }
}
