/*
 * Three directions with explicit values; In is zero and the default.
 */
namespace RenriLia.Plus.Contracts.Pa;

public enum ReceivedFlowDirection
{
    In = 0,
    Out = 1,
    All = 2,
}
