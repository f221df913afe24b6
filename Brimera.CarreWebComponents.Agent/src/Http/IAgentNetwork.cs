namespace Brimera.CarreWebComponents.Agent.Http;

/// <summary>
/// The device's network as the agent sees it: whether it is online, and a signal when that changes.
/// The host application implements it.
/// </summary>
public interface IAgentNetwork
{
    bool IsOnline { get; }

    event Action? Changed;
}
