/*
 * Interaction kinds; Unknown is last, so a default NepInteractionType is PosDisplay, not Unknown.
 */
namespace SelvoLio.Services.Nepting;

public enum NepInteractionType
{
    PosDisplay,
    PosQuestion,
    PosMenu,
    PosEntry,
    PosInfo,
    CardInfo,
    PosResult,
    Unknown,
}
