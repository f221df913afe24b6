/*
 * Declares the machine-level settings beneath ISettingsService. They cover machine identity,
 * server addresses and connection mode, sales-order numbering, printer and payment-app flags, and
 * the WebApi token with its expiry. The naming-rule warning is turned off for the whole member
 * list.
 */
using Brimera.TechnicalServices;

namespace Brimera.Objects.Services.BusinessServices;

public interface ISuperSettingsService : ICommonSettingsService
{
#pragma warning disable IDE1006
    string PosMachineId { get; set; }
    string PosMachineName { get; set; }
    string RenriLiaIp { get; set; }
    /// <summary>
    /// A day and a counter as plain ints, with no range set for either.
    /// </summary>
    int ResetSalesOrderIndexDay { get; set; }
    int SalesOrderIndex { get; set; }
    string BusinessDeviceId { get; set; }
    int WebApiSvrIndex { get; set; }
    int ApiConnectionMode { get; set; }
    string HubBaseAddress { get; set; }
    string PeltarixActivationBaseAddress { get; set; }
    string HubStoreName { get; set; }
    bool UseEmbeddedPrinter { get; set; }
    bool UseAppToAppNepting { get; set; }
    #region WebApi security properties
    string WebApiPosId { get; set; }
    string WebApiToken { get; set; }
    /// <summary>
    /// A DateTime with no kind stated, so whether it is compared to local or UTC time is up to
    /// callers.
    /// </summary>
    DateTime WebApiExpirationDate { get; set; }
    #endregion
    string RenriLiaEndpoint { get; }
    string DefaultSalesTypeName { get; set; }
    string CustomPaymentTypes { get; set; } // JSON array of CustomPaymentType

    /// <summary>
    /// Builds the RenriLia endpoint for the given IP. RenriLiaEndpoint exposes the configured one.
    /// </summary>
    string GetRenriLiaEndPoint(string ip);

    /// <summary>
    /// Returns a plain string, with no trailing separator or scheme specified by the contract.
    /// </summary>
    string GetWebApiBaseAddress();

    string ColorPaletteName { get; set; }
#pragma warning restore IDE1006
}
