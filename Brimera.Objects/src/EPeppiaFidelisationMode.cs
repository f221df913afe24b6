/*
 * Fidelisation modes: Amount is 0 and the default value, and GuestCount is 1.
 */
namespace Brimera.Objects;

public enum EPeppiaFidelisationMode
{
    Amount,
    GuestCount
}
