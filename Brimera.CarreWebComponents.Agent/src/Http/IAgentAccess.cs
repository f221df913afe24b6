namespace Brimera.CarreWebComponents.Agent.Http;

/// <summary>
/// The device's access to the agent server: its address and the bearer token, read again before each request.
/// The host application implements it.
/// </summary>
public interface IAgentAccess
{
    /// <summary>The access, or null when the device has no token or no till attached.</summary>
    Task<AgentAccess?> GetAsync(bool refresh, CancellationToken cancellationToken);
}
