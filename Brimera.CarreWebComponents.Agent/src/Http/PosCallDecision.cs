/*
 * Holds the policy's verdict on one call; when refused, PosCallExecutor puts Reason into the
 * refused result's message.
 */
using Brimera.ZalneRex.Agent.Contracts;

namespace Brimera.CarreWebComponents.Agent.Http;

public sealed record PosCallDecision(bool Allowed, string? Reason = null)
{
    /// <summary>
    /// Allowed verdicts carry no reason, so one shared instance serves every call.
    /// </summary>
    public static PosCallDecision Yes { get; } = new(true);

    public static PosCallDecision No(string reason) => new(false, reason);
}
