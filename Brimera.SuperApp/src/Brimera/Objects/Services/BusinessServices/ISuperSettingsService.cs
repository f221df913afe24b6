/*
 * Extends the common settings contract with point-of-sale machine identity, daily sales order
 * numbering, web API connection mode and token data, printer choice, sales and payment type
 * defaults and a color palette.
 */
using System;
using Brimera.TechnicalServices;

namespace Brimera.Objects.Services.BusinessServices
{
    public interface ISuperSettingsService : ICommonSettingsService
    {
        string PosMachineId { get; set; }
        string PosMachineName { get; set; }
        string RenriLiaIp { get; set; }
        int ResetSalesOrderIndexDay { get; set; }
        int SalesOrderIndex { get; set; }
        string BusinessDeviceId { get; set; }

        int WebApiSvrIndex { get; set; }
        int ApiConnectionMode { get; set; }

        bool UseEmbeddedPrinter { get; set; }
        string WebApiPosId { get; set; }
        string WebApiToken { get; set; }
        DateTime WebApiExpirationDate { get; set; }
        /// <summary>
        /// Read-only, unlike its neighbours, while GetRenriLiaEndPoint takes the address as an
        /// argument.
        /// </summary>
        string RenriLiaEndpoint { get; }
        string DefaultSalesTypeName { get; set; }
        string CustomPaymentTypes {  get; set; }
        string GetRenriLiaEndPoint(string ip);
        string GetWebApiBaseAddress();
        string ColorPaletteName { get; set; }
    }
}
