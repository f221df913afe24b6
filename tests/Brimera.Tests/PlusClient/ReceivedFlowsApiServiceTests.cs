/*
 * Checks that DecideAsync posts a decision to the escaped flow route, using a request built by the
 * tenant context, and reads StatusFlowId from the JSON reply. RecordingHandler stands in for the
 * network: it keeps the method, URI and body of the last request and answers 200 with a fixed
 * body.
 */
using System.Net;
using RenriLia.Plus.ApiClient;
using RenriLia.Plus.Contracts.Pa;
using Xunit;

namespace Brimera.Tests.PlusClient;

public class ReceivedFlowsApiServiceTests
{
    [Fact]
    public async Task A_decision_is_posted_to_the_flow_route_with_its_body()
    {
        var server = new RecordingHandler(
            """{"flowId":"F1","decision":1,"statusFlowId":"S9","submittedAt":"2024-03-01T10:00:00+00:00"}""");
        var service = new ReceivedFlowsApiService(new HttpClient(server), new TenantContext());

        // The id "F 1" must reach the path escaped as F%201. Refuse is expected to serialise as 1,
        // and the absent comment is still written out as null.
        var result = await service.DecideAsync("F 1", new ReceivedFlowDecisionRequest(ReceivedFlowDecision.Refuse, "R1"));

        Assert.Equal(HttpMethod.Post, server.Method);
        Assert.Equal("https://plus.test/api/v1/received-flows/F%201/decision", server.Uri.AbsoluteUri);
        Assert.Equal("""{"decision":1,"reasonCode":"R1","comment":null}""", server.Body);
        Assert.Equal("S9", result.StatusFlowId);
    }

    sealed class TenantContext : IRenriLiaPlusApiRequestContext
    {
        /// <summary>
        /// Resolves the relative route against a fixed base address.
        /// </summary>
        public HttpRequestMessage CreateTenantRequest(HttpMethod method, string requestUri)
            => new(method, new Uri(new Uri("https://plus.test/"), requestUri));
    }

    sealed class RecordingHandler(string answer) : HttpMessageHandler
    {
        public HttpMethod Method;
        public Uri Uri;
        public string Body;

        protected override async Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
        {
            Method = request.Method;
            Uri = request.RequestUri;
            // Reading the content assumes the request has a body, which holds for the POST sent
            // here.
            Body = await request.Content.ReadAsStringAsync(cancellationToken);
            return new HttpResponseMessage(HttpStatusCode.OK) { Content = new StringContent(answer) };
        }
    }
}
