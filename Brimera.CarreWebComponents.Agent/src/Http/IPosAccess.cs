using Brimera.ZalneRex.Agent.Contracts;

namespace Brimera.CarreWebComponents.Agent.Http;

/// <summary>
/// The till as the agent reaches it: runs one call the agent asked for and gives back what the till answered.
/// </summary>
public interface IPosAccess
{
    Task<PosCallResult> ExecuteAsync(PosCallRequest call, CancellationToken cancellationToken);
}
