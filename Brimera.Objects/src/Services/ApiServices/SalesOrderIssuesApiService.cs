/*
 * Fetches cash-register issue reports from the ZReport endpoints: a summary for a date range, and
 * a detail report returned either as structured print data or as PDF bytes. Both detail calls post
 * to the same route and differ only in the Pdf flag of the filter they send, which CopyFilter sets
 * on a fresh copy. The PDF path unwraps the server's PdfPrintResult into a plain byte-array
 * result.
 */
using Brimera.TechnicalServices;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace Brimera.Objects.Services.ApiServices
{
	public class SalesOrderIssuesApiService
	{
		private readonly IUniversalApiService _UniversalApiRequestService;

		public SalesOrderIssuesApiService(IUniversalApiService universalApi)
		{
			_UniversalApiRequestService = universalApi;
		}

		public Task<ApiResult<SalesOrderIssuesReportItem>> GetAsync(DateTime begin, DateTime end, CancellationToken cancellationToken = default)
		{
			// The two dates are wrapped into a new SalesOrderIssuesFilter, so callers never build
			// that filter themselves.
			SalesOrderIssuesFilter request = new SalesOrderIssuesFilter
			{
				BeginDate = begin,
				EndDate = end
			};
			EHttpClientConfiguration eHttpClientConfiguration = EHttpClientConfiguration.Medium;
			return _UniversalApiRequestService.ExecutePost<SalesOrderIssuesReportItem>("/ZReport/SalesOrderIssues", request, "app/json", "", "", eHttpClientConfiguration, cancellationToken);
		}

		public Task<ApiResult<ReportPrintResult>> GetDetailAsync(SalesOrderIssueDetailFilter filter, CancellationToken cancellationToken = default)
		{
			SalesOrderIssueDetailFilter request = CopyFilter(filter, pdf: false);
			EHttpClientConfiguration eHttpClientConfiguration = EHttpClientConfiguration.Medium;
			return _UniversalApiRequestService.ExecutePost<ReportPrintResult>("/ZReport/SalesOrderIssueDetail", request, "app/json", "", "", eHttpClientConfiguration, cancellationToken);
		}

		public async Task<ApiResult<byte[]>> GetDetailPdfAsync(SalesOrderIssueDetailFilter filter, CancellationToken cancellationToken = default)
		{
			SalesOrderIssueDetailFilter request = CopyFilter(filter, pdf: true);
			ApiResult<PdfPrintResult> json = await _UniversalApiRequestService.ExecutePost<PdfPrintResult>("/ZReport/SalesOrderIssueDetail", request, "app/json", "", "", EHttpClientConfiguration.Medium, cancellationToken);
			// A transport or server failure is passed on with its message and exception before the
			// payload is examined.
			if (!json.IsSuccess)
			{
				return ApiResult<byte[]>.Failure(json.ErrorMessage, json.Exception);
			}
			PdfPrintResult data = json.Data;
			// Success needs all four checks: a payload, ResultCode 0, and Content that is non-null
			// and non-empty. For example, ResultCode 0 with a zero-length Content still falls
			// through to a failure.
			if (data != null && data.ResultCode == 0 && data.Content != null && data.Content.Length != 0)
			{
				return ApiResult<byte[]>.Success(json.Data.Content);
			}
			// The server's ResultMessage is used when it has text; when it is null, empty or
			// whitespace the fixed message is used instead, and no exception is attached.
			return ApiResult<byte[]>.Failure((string.IsNullOrWhiteSpace(json.Data?.ResultMessage) ? "PDF response is empty or invalid." : json.Data.ResultMessage), null);
		}

		/// <summary>
		/// Builds a new filter instead of setting Pdf on the caller's object, so the caller's
		/// filter is left as it was. Only the four listed fields are carried over, and a null
		/// filter throws NullReferenceException.
		/// </summary>
		private static SalesOrderIssueDetailFilter CopyFilter(SalesOrderIssueDetailFilter filter, bool pdf)
		{
			return new SalesOrderIssueDetailFilter
			{
				BeginDate = filter.BeginDate,
				EndDate = filter.EndDate,
				CashDrawerCode = filter.CashDrawerCode,
				ReportType = filter.ReportType,
				Pdf = pdf
			};
		}
	}
}
