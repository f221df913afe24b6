/*
 * Builds the HttpRequestMessage, from a method and a relative URI, that each client class sends.
 */
namespace RenriLia.Plus.ApiClient;

public interface IRenriLiaPlusApiRequestContext
{
	System.Net.Http.HttpRequestMessage CreateTenantRequest(System.Net.Http.HttpMethod method, string requestUri);
}
