namespace Brimera.TechnicalServices;

/// <summary>
/// Sends generic ApiRequest objects, using the same client configuration choice as
/// IPosRequestProvider.
/// </summary>
public interface IUniversalRequestProvider
{
	Task<ApiResult<Brimera.Objects.Api.Universal.ApiResponse>> ExecuteApiRequest(Brimera.Objects.Api.Universal.ApiRequest request, EHttpClientConfiguration httpClientConfiguration = EHttpClientConfiguration.DEFAULT, CancellationToken cancellationToken = default);

	/// <summary>
	/// Сбрасывает закэшированный JWT токен.
	/// Используется при получении 401 Unauthorized от сервера.
	/// </summary>
	void ResetToken();
}
