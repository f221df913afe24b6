/*
 * Result of a submitted decision: the flow, the decision, the status flow and the submission time.
 */
namespace RenriLia.Plus.Contracts.Pa;

public sealed record ReceivedFlowDecisionResultDto(
    string FlowId,
    ReceivedFlowDecision Decision,
    string StatusFlowId,
    DateTimeOffset SubmittedAt);
