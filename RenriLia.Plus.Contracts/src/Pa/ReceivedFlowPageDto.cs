/*
 * One page of received flows, together with a NextCursor string that may be null.
 */
namespace RenriLia.Plus.Contracts.Pa;

public sealed record ReceivedFlowPageDto(
    ReceivedFlowDto[] Items,
    string? NextCursor);
