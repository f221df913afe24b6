/*
 * Tests the HttpClient transport against an in-memory HttpMessageHandler, so no socket is opened.
 * The handler keeps the request it receives and reads its body back into an ApiRequest envelope.
 * It then answers with a fixed status and a body built from that envelope. Each test makes a fresh
 * handler and transport, so recorded state never carries over between tests.
 */
using System.Net;
using Brimera.Objects;
using Brimera.Objects.Api.Universal;
using Brimera.TechnicalServices;
using Xunit;

namespace Brimera.Tests.ApiClients;

/// <summary>
/// 010's HttpClient transport: every call is one envelope POSTed to api/universal.
/// </summary>
public class HttpClientUniversalApiServiceTests
{
    /// <summary>
    /// Received and Envelope hold only the latest request; they stay null until the transport sends
    /// something.
    /// </summary>
    private sealed class Server(HttpStatusCode status, Func<ApiRequest, string> body) : HttpMessageHandler
    {
        public HttpRequestMessage Received;
        public ApiRequest Envelope;

        protected override async Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
        {
            Received = request;
            Envelope = ObjectHelper.DeserializeObject<ApiRequest>(await request.Content.ReadAsStringAsync(cancellationToken));
            return new HttpResponseMessage(status) { Content = new StringContent(body(Envelope)) };
        }
    }

    /// <summary>
    /// The trailing slash on the base address matters: under Uri combination rules a relative path
    /// keeps the base's last segment only when it ends in a slash.
    /// </summary>
    private static HttpClientUniversalApiService Transport(Server server) =>
        new HttpClientUniversalApiService(new HttpClient(server) { BaseAddress = new Uri("http://127.0.0.1:5000/") }, new EmptyApiClientRequestContext());

    [Fact]
    public async Task GetIsAnEnvelopePostedToApiUniversal()
    {
        var server = new Server(HttpStatusCode.OK, request => ObjectHelper.SerializeObject(ApiResponse.CreateOkReponse(new[] { "a", "b" }, request)));

        // The id "42" travels as the envelope's Content, and the envelope's verb stays GET even
        // though HTTP carries the call as a POST.
        ApiResult<string[]> result = await Transport(server).ExecuteGetWithId<string[]>("/Tax/Taxes", "42", "gzip");

        Assert.True(result.IsSuccess, result.ErrorMessage);
        Assert.Equal(new[] { "a", "b" }, result.Data);
        Assert.Equal(HttpMethod.Post, server.Received.Method);
        Assert.Equal("http://127.0.0.1:5000/api/universal", server.Received.RequestUri.ToString());
        Assert.Equal(("GET", "/Tax/Taxes", "42"), (server.Envelope.Verb, server.Envelope.Url, server.Envelope.Content));
    }

    [Fact]
    public async Task NonSuccessHttpStatusIsAFailure()
    {
        // "boom" is not JSON, so only the 500 status can make the call fail; the raw body is
        // appended after the status number and name.
        var server = new Server(HttpStatusCode.InternalServerError, _ => "boom");

        ApiResult<string[]> result = await Transport(server).ExecuteGet<string[]>("/Tax/Taxes");

        Assert.False(result.IsSuccess);
        Assert.Equal("HTTP 500 InternalServerError: boom", result.ErrorMessage);
    }
}
