/*
 * Approve is zero, so a default decision value reads as Approve.
 */
namespace RenriLia.Plus.Contracts.Pa;

public enum ReceivedFlowDecision
{
    Approve = 0,
    Refuse = 1,
}
