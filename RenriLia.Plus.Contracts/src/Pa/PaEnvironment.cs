/*
 * Production is zero, so an unset environment value reads as Production.
 */
namespace RenriLia.Plus.Contracts.Pa;

public enum PaEnvironment
{
    Production = 0,
    Sandbox = 1,
}
