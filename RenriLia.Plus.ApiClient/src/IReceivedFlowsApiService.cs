using RenriLia.Plus.Contracts.Pa;

namespace RenriLia.Plus.ApiClient;

public interface IReceivedFlowsApiService
{
    /// <summary>
    /// The cursor is null for the first page. Direction defaults to In and comes after the
    /// token, so callers setting it must name it or pass a token first.
    /// </summary>
    Task<ReceivedFlowPageDto> SearchAsync(
        DateTimeOffset updatedAfter,
        DateTimeOffset updatedBefore,
        string? cursor = null,
        CancellationToken cancellationToken = default,
        ReceivedFlowDirection direction = ReceivedFlowDirection.In);

    Task<ReceivedFlowDto> GetAsync(
        string flowId,
        CancellationToken cancellationToken = default);

    Task<ReceivedFlowDecisionResultDto> DecideAsync(
        string flowId,
        ReceivedFlowDecisionRequest request,
        CancellationToken cancellationToken = default);

    /// <summary>
    /// Synchronous and nullable: it builds a path only and makes no request.
    /// </summary>
    string? GetDocumentPath(string flowId);
}
