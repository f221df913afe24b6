/*
 * Declares one asynchronous read of an RfeComplianceDto.
 */
using RenriLia.Plus.Contracts.Compliance;

namespace RenriLia.Plus.ApiClient;

public interface IRfeComplianceApiService
{
    Task<RfeComplianceDto> GetAsync(CancellationToken cancellationToken = default);
}
