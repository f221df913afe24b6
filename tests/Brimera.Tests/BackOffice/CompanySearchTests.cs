/*
 * Tests the company directory search with an HttpMessageHandler that records the requested URI and
 * answers a fixed status and JSON body. A successful answer is mapped to company details taken
 * from the head office, with a derived VAT number, and a failing status marks the result
 * unavailable with no companies.
 */
using System.Net;
using System.Text;
using Brimera.CarreWebComponents.BackOffice.Customers;
using Xunit;

namespace Brimera.Tests.BackOffice;

public class CompanySearchTests
{
    private sealed class Answer(HttpStatusCode status, string body) : HttpMessageHandler
    {
        public Uri? Asked;

        protected override Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
        {
            // Kept so the test can check the query string the search built.
            Asked = request.RequestUri;
            return Task.FromResult(new HttpResponseMessage(status) { Content = new StringContent(body, Encoding.UTF8, "application/json") });
        }
    }

    private static CompanySearch Search(Answer answer) => new(new HttpClient(answer) { BaseAddress = new Uri("https://annuaire.test/") });

    [Fact]
    public async Task FindsTheHeadOfficeAndItsVatNumber()
    {
        var answer = new Answer(HttpStatusCode.OK, """
            {"results":[{"siren":"303265045","nom_complet":"BOULANGERIE DU PORT","nature_juridique":"5499","activite_principale":"10.71C",
              "siege":{"siret":"30326504500017","activite_principale":"10.71C","numero_voie":"12","type_voie":"RUE","libelle_voie":"DES QUAIS",
                       "code_postal":"29200","libelle_commune":"BREST"}}],"total_results":1}
            """);

        // The surrounding spaces are trimmed before encoding, as the expected q=port%20brest
        // shows.
        var result = await Search(answer).SearchAsync(" port brest ");

        Assert.False(result.Unavailable);
        // The expected key 40 matches the French VAT rule (12 + 3 × (303265045 mod 97)) mod 97 =
        // (12 + 3 × 74) mod 97 = 40, and the address joins number, street type and street name.
        Assert.Equal([new CompanyDetails("BOULANGERIE DU PORT", "30326504500017", "10.71C", "FR40303265045", "5499", "12 RUE DES QUAIS", "29200", "BREST")],
            result.Companies);
        Assert.Equal("q=port%20brest&page=1&per_page=10", answer.Asked!.Query.TrimStart('?'));
    }

    [Fact]
    public async Task AFailingDirectoryIsUnavailable()
    {
        var result = await Search(new Answer(HttpStatusCode.TooManyRequests, "")).SearchAsync("port");

        Assert.True(result.Unavailable);
        Assert.Empty(result.Companies);
    }
}
