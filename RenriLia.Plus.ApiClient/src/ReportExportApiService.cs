/*
 * Posts PDF export requests and returns the raw response bytes. Both public methods share
 * PostForBytesAsync, which builds the request through the request context and sends the payload as
 * JSON. It reads the body only after EnsureSuccessAsync has returned.
 */
namespace RenriLia.Plus.ApiClient;

using System.Net.Http.Json;
using RenriLia.Plus.Contracts.Reports;

/// <summary>
/// Client HTTP du rendu serveur des PDF (section de rapport Z + reçu). Renvoie
/// la réponse binaire ; les requêtes sont créées via le <see cref="IRenriLiaPlusApiRequestContext"/>.
/// </summary>
public sealed class ReportExportApiService : IReportExportApiService
{
	private readonly HttpClient _Http;
	private readonly IRenriLiaPlusApiRequestContext _RequestContext;

	public ReportExportApiService(HttpClient http, IRenriLiaPlusApiRequestContext requestContext)
	{
		_Http = http;
		_RequestContext = requestContext;
	}

	public Task<byte[]> ExportZReportSectionPdfAsync(ZReportSectionPdfExportRequest request, CancellationToken cancellationToken = default)
		=> PostForBytesAsync("api/ZReportExport/export-section-pdf", request, cancellationToken);

	public Task<byte[]> ExportReceiptPdfAsync(ReceiptPdfExportRequest request, CancellationToken cancellationToken = default)
		=> PostForBytesAsync("api/ZReportExport/export-receipt-pdf", request, cancellationToken);

	private async Task<byte[]> PostForBytesAsync<TRequest>(string requestUri, TRequest payload, CancellationToken cancellationToken)
	{
		using HttpRequestMessage request = _RequestContext.CreateTenantRequest(HttpMethod.Post, requestUri);
		request.Content = JsonContent.Create(payload);
		using HttpResponseMessage response = await _Http.SendAsync(request, cancellationToken);
		// The response goes to EnsureSuccessAsync first, so the body below is read only once that
		// call has returned.
		await RenriLiaPlusApiResponseReader.EnsureSuccessAsync(response, cancellationToken);

		// The whole body is buffered into one array; the using declaration keeps the response
		// alive until this read completes.
		return await response.Content.ReadAsByteArrayAsync(cancellationToken);
	}
}
