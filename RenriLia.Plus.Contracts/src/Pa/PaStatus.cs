/*
 * None is zero, so an uninitialized status reads as None.
 */
namespace RenriLia.Plus.Contracts.Pa;

public enum PaStatus
{
    None = 0,
    Onboarding = 1,
    Active = 2,
    Error = 3,
}
