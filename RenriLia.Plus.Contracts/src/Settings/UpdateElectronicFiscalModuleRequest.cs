/*
 * Request body that carries a single IsEnabled flag for the electronic fiscal module.
 */
namespace RenriLia.Plus.Contracts.Settings;

public sealed record UpdateElectronicFiscalModuleRequest(
    bool IsEnabled);
