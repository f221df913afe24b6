/*
 * Declares reading the whole configuration and saving it, where saving hands a configuration DTO
 * back to the caller.
 */
namespace RenriLia.Plus.ApiClient;

using RenriLia.Plus.Contracts.Settings;

public interface IRenriLiaConfigApiService
{
	Task<RenriLiaConfigDto> GetConfigAsync(CancellationToken cancellationToken = default);
	Task<RenriLiaConfigDto> SaveConfigAsync(RenriLiaConfigDto config, CancellationToken cancellationToken = default);
}
