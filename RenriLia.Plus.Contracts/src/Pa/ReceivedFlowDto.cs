/*
 * One received flow, where direction, decision and decision availability are optional and default
 * to null.
 */
namespace RenriLia.Plus.Contracts.Pa;

public sealed record ReceivedFlowDto(
    string FlowId,
    DateTimeOffset? UpdatedAt,
    string FlowType,
    string Acknowledgement,
    string? Direction = null,
    string? Decision = null,
    bool? DecisionAvailable = null);
