namespace Brimera.ZalneRex.Agent.Contracts;

/// <summary>
/// An action the agent prepared, with the message shown to the user and the choices offered.
/// </summary>
public sealed record PreparedAction(ProposedAction Action, string Message,
    IReadOnlyList<string> Choices);
