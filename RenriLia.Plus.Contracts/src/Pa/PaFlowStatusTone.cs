/*
 * Five tones with explicit values; Unknown is zero and the default.
 */
namespace RenriLia.Plus.Contracts.Pa;

public enum PaFlowStatusTone
{
    Unknown = 0,
    Pending = 1,
    Success = 2,
    Warning = 3,
    Error = 4,
}
