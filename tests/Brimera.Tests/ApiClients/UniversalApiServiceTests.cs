/*
 * Tests the transport through a fake IUniversalRequestProvider. The fake keeps the last envelope
 * and returns whatever its Answer delegate builds, always wrapped as a successful provider result.
 * Any failure seen must therefore come from the status inside the returned envelope, not from the
 * provider call. The cases cover the answer's content types, gzip of the outgoing payload, and how
 * non-OK statuses become error messages for get and delete.
 */
using Brimera.Objects.Api.Universal;
using Brimera.TechnicalServices;
using Microsoft.Extensions.Logging.Abstractions;
using Xunit;

namespace Brimera.Tests.ApiClients;

/// <summary>
/// The transport the app registers (008 UniversalApiService): the envelope it sends through the
/// request provider and how it reads the answer.
/// </summary>
public class UniversalApiServiceTests
{
    private sealed class Item
    {
        public string Name { get; set; }
        public int Qty { get; set; }
    }

    /// <summary>Answers each envelope the way the server does (ApiResponse.CreateOkReponse).</summary>
    private sealed class EchoServer : IUniversalRequestProvider
    {
        public ApiRequest Received;
        /// <summary>
        /// The default answer holds values unlike any request the tests send ("Café", 3 versus
        /// "Thé", 1). That way the asserts prove the data was decoded from the answer, not echoed
        /// from the request.
        /// </summary>
        public Func<ApiRequest, ApiResponse> Answer = request =>
            ApiResponse.CreateOkReponse(new Item { Name = "Café", Qty = 3 }, request);

        public Task<ApiResult<ApiResponse>> ExecuteApiRequest(ApiRequest request, EHttpClientConfiguration httpClientConfiguration = EHttpClientConfiguration.DEFAULT, CancellationToken cancellationToken = default)
        {
            Received = request;
            return Task.FromResult(ApiResult<ApiResponse>.Success(Answer(request)));
        }

        public void ResetToken() { }
    }

    private static UniversalApiService Transport(EchoServer server) =>
        new UniversalApiService(server, NullLogger<UniversalApiService>.Instance);

    [Theory]
    [InlineData("app/json")]
    [InlineData("text")]
    [InlineData("gzip")]
    public async Task PostDecodesTheAnswerInTheRequestedContentType(string responseContentType)
    {
        var server = new EchoServer();

        // The same answer is decoded in each case; only responseContentType changes, and the
        // envelope's verb, url and payload are checked too.
        ApiResult<Item> result = await Transport(server).ExecutePost<Item>("/Product/Product", new Item { Name = "Thé", Qty = 1 }, responseContentType: responseContentType);

        Assert.True(result.IsSuccess, result.ErrorMessage);
        Assert.Equal("Café", result.Data.Name);
        Assert.Equal(3, result.Data.Qty);
        Assert.Equal("POST", server.Received.Verb);
        Assert.Equal("/Product/Product", server.Received.Url);
        Assert.Contains("Thé", server.Received.Content);
    }

    [Fact]
    public async Task GzipPayloadIsCompressedInTheEnvelope()
    {
        var server = new EchoServer();

        await Transport(server).ExecutePost<Item>("/Product/Product", new Item { Name = "Thé" }, payloadContentType: "gzip");

        // With payloadContentType "gzip" the envelope's Content is base64 of compressed text, so
        // the plain name appears only after FromBase64String with true undoes it.
        Assert.DoesNotContain("Thé", server.Received.Content);
        Assert.Contains("Thé", Brimera.Common.StringServices.FromBase64String(server.Received.Content, true));
    }

    [Fact]
    public async Task NonOkAnswerIsAFailureWithCodeAndDescription()
    {
        var server = new EchoServer
        {
            Answer = _ => new ApiResponse { StatusCode = "404", StatusDescription = "Not found" }
        };

        // A 404 answer yields a failed result with null Data, and the message joins code and
        // description as "404 : Not found".
        ApiResult<Item> result = await Transport(server).ExecuteGetWithId<Item>("/Product/Product", Guid.NewGuid().ToString());

        Assert.False(result.IsSuccess);
        Assert.Null(result.Data);
        Assert.Equal("404 : Not found", result.ErrorMessage);
    }

    [Fact]
    public async Task RefusedDeleteIsAFailure()
    {
        var server = new EchoServer
        {
            Answer = _ => new ApiResponse { StatusCode = "404", StatusDescription = "Not found" }
        };

        ApiResult<bool> result = await Transport(server).ExecuteDelete("/Product/Product", Guid.NewGuid().ToString());

        Assert.False(result.IsSuccess);
        // The delete path formats the same 404 as "404: Not found", with no space before the
        // colon, unlike the get path above.
        Assert.Equal("404: Not found", result.ErrorMessage);
    }
}
