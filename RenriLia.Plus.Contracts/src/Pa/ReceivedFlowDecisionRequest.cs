/*
 * Decision on a received flow, with an optional reason code and comment.
 */
namespace RenriLia.Plus.Contracts.Pa;

public sealed record ReceivedFlowDecisionRequest(
    ReceivedFlowDecision Decision,
    string? ReasonCode = null,
    string? Comment = null);
