/*
 * Wraps the sales-order, printing, receipt-email and receipt-portal endpoints. Every method builds
 * its request through the injected IRenriLiaPlusApiRequestContext, sends it with the shared
 * HttpClient, and passes the response to RenriLiaPlusApiResponseReader. It uses ReadRequiredAsync
 * where a typed result comes back and EnsureSuccessAsync where none does. The POST calls carry
 * their argument as a JSON body; only the portal URL lookup is a GET with query parameters. The
 * request and response are disposed by using declarations when each method returns, after the
 * reader has finished.
 */
namespace RenriLia.Plus.ApiClient;

using System.Net.Http.Json;
using Brimera.Objects;
using RenriLia.Plus.Contracts.Reports;

public sealed class ReceiptsApiService : IReceiptsApiService
{
	/// <summary>
	/// Shared by every call and only received through the constructor; the class never disposes it.
	/// </summary>
	private readonly HttpClient _Http;
	/// <summary>
	/// Source of every HttpRequestMessage; each endpoint is passed to it as a relative path.
	/// </summary>
	private readonly IRenriLiaPlusApiRequestContext _RequestContext;

	public ReceiptsApiService(HttpClient http, IRenriLiaPlusApiRequestContext requestContext)
	{
		_Http = http;
		_RequestContext = requestContext;
	}

	public async Task<IReadOnlyList<SalesOrder>> GetSalesOrdersAsync(SalesOrderFilter filter, CancellationToken cancellationToken = default)
	{
		using HttpRequestMessage request = _RequestContext.CreateTenantRequest(HttpMethod.Post, "api/v1/salesorder/sales-orders");
		// Filtering travels in the JSON body of the POST rather than in the query string.
		request.Content = JsonContent.Create(filter);
		using HttpResponseMessage response = await _Http.SendAsync(request, cancellationToken);

		// The result is read as a List and returned as IReadOnlyList, which List implements, so
		// callers get a read-only view of the same list.
		return await RenriLiaPlusApiResponseReader.ReadRequiredAsync<List<SalesOrder>>(response, cancellationToken);
	}

	public async Task<SalesOrderObjectData> GetSalesOrderObjectDataAsync(SalesOrderObjectDataRequest request, CancellationToken cancellationToken = default)
	{
		using HttpRequestMessage httpRequest = _RequestContext.CreateTenantRequest(HttpMethod.Post, "api/v1/salesorder/object-data");
		// The parameter is already named request, so the HTTP message is called httpRequest here
		// and in the methods below.
		httpRequest.Content = JsonContent.Create(request);
		using HttpResponseMessage response = await _Http.SendAsync(httpRequest, cancellationToken);

		return await RenriLiaPlusApiResponseReader.ReadRequiredAsync<SalesOrderObjectData>(response, cancellationToken);
	}

	public async Task<SalesOrderPrintResult> ClientPrintReceiptAsync(ClientPrintReceiptRequest request, CancellationToken cancellationToken = default)
	{
		using HttpRequestMessage httpRequest = _RequestContext.CreateTenantRequest(HttpMethod.Post, "api/v1/salesorder/client-print");
		httpRequest.Content = JsonContent.Create(request);
		using HttpResponseMessage response = await _Http.SendAsync(httpRequest, cancellationToken);

		return await RenriLiaPlusApiResponseReader.ReadRequiredAsync<SalesOrderPrintResult>(response, cancellationToken);
	}

	public async Task<CommonPrintResult> ServerPrintAsync(PrintRequest request, CancellationToken cancellationToken = default)
	{
		using HttpRequestMessage httpRequest = _RequestContext.CreateTenantRequest(HttpMethod.Post, "api/v1/print/server-print");
		httpRequest.Content = JsonContent.Create(request);
		using HttpResponseMessage response = await _Http.SendAsync(httpRequest, cancellationToken);

		return await RenriLiaPlusApiResponseReader.ReadRequiredAsync<CommonPrintResult>(response, cancellationToken);
	}

	public async Task SendReceiptEmailAsync(SendReceiptEmailRequest request, CancellationToken cancellationToken = default)
	{
		using HttpRequestMessage httpRequest = _RequestContext.CreateTenantRequest(HttpMethod.Post, "api/v1/receiptemail/send");
		httpRequest.Content = JsonContent.Create(request);
		using HttpResponseMessage response = await _Http.SendAsync(httpRequest, cancellationToken);

		// The email send yields no result; the call only awaits EnsureSuccessAsync on the
		// response.
		await RenriLiaPlusApiResponseReader.EnsureSuccessAsync(response, cancellationToken);
	}

	public async Task<string> GetPortalUrlAsync(string receiptNumber, string posId, CancellationToken cancellationToken = default)
	{
		// Both values are escaped with Uri.EscapeDataString, so a receipt number such as A&B
		// becomes A%26B and cannot split into a second query parameter.
		string uri = $"api/v1/receiptportal/url?receiptNumber={Uri.EscapeDataString(receiptNumber)}&posId={Uri.EscapeDataString(posId)}";

		using HttpRequestMessage request = _RequestContext.CreateTenantRequest(HttpMethod.Get, uri);
		using HttpResponseMessage response = await _Http.SendAsync(request, cancellationToken);

		var result = await RenriLiaPlusApiResponseReader.ReadRequiredAsync<ReceiptPortalUrlResponse>(response, cancellationToken);
		// Only the Url property of the wrapper response is returned to the caller.
		return result.Url;
	}

	public async Task SendReceiptPortalEmailAsync(SendReceiptPortalEmailRequest request, CancellationToken cancellationToken = default)
	{
		using HttpRequestMessage httpRequest = _RequestContext.CreateTenantRequest(HttpMethod.Post, "api/v1/receiptportal/email");
		httpRequest.Content = JsonContent.Create(request);
		using HttpResponseMessage response = await _Http.SendAsync(httpRequest, cancellationToken);

		await RenriLiaPlusApiResponseReader.EnsureSuccessAsync(response, cancellationToken);
	}
}
