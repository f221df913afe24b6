namespace Brimera.CarreWebComponents.Agent.Http;

/// <summary>
/// The agent server's paths that carry an identifier, under the agent's base path.
/// </summary>
public static class AgentApi
{
    /// <summary>Where the till posts the results of the calls of an operation.</summary>
    public static string OpResults(string opId) => "/ops/" + Uri.EscapeDataString(opId) + "/results";

    /// <summary>Where a prepared action is confirmed, so the server applies it.</summary>
    public static string Confirm(string actionId) => "/actions/" + Uri.EscapeDataString(actionId) + "/confirm";
}
