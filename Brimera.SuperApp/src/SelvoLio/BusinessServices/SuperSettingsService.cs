/*
 * Holds device, connection, counter and display settings as typed properties, each stored in the
 * base class's key-value storage under the property's name. RenriLiaEndpoint builds a base URL
 * from these settings and the current business context. A web API connection takes precedence,
 * then a cloud connection, and otherwise the stored IP is turned into an HTTP URL.
 * GetWebApiBaseAddress supplies the host for the web API case.
 */
using Brimera.Objects.Services.BusinessServices;
using SelvoLio.TechnicalServices;

namespace SelvoLio.BusinessServices
{
    public class SuperSettingsService : CommonSettingsService, ISuperSettingsService
    {
        public SuperSettingsService() : base() { }
        public string PosMachineId { get => GetValueOrDefaultInternal<string>(nameof(PosMachineId), string.Empty); set => AddOrUpdateValueInternal(nameof(PosMachineId), value); }
        public string PosMachineName { get => GetValueOrDefaultInternal<string>(nameof(PosMachineName), string.Empty); set => AddOrUpdateValueInternal(nameof(PosMachineName), value); }
        public string RenriLiaIp { get => GetValueOrDefaultInternal<string>(nameof(RenriLiaIp), string.Empty); set => AddOrUpdateValueInternal(nameof(RenriLiaIp), value); }
        public string BusinessDeviceId { get => GetValueOrDefaultInternal<string>(nameof(BusinessDeviceId), string.Empty); set => AddOrUpdateValueInternal(nameof(BusinessDeviceId), value); }
        public string RenriLiaEndpoint => GetRenriLiaEndPoint(RenriLiaIp);

        public string GetRenriLiaEndPoint(string ip)
        {
            // The context flags are checked in this order, so when both web API and cloud
            // connections are enabled, the web API URL is returned.
            if (Brimera.ApplicationObjects.BusinessContext.Current.UseWebApiConnection)
            {
                // Example: with WebApiPosId "P1" this yields the base address followed by
                // /api/v1/mobile/P1/; an empty WebApiPosId leaves a double slash after mobile.
                return $"{GetWebApiBaseAddress()}/api/v1/mobile/{WebApiPosId}/";
            }

            if (Brimera.ApplicationObjects.BusinessContext.Current.UseCloudConnection)
            {
                return CloudRequestProvider.BaseApiUrl;
            }

            if (ip?.Contains("https") == true) return $"{ip}/MobApi/";
            if (ip?.Contains(":") == true) return $"http://{ip}/MobApi/";

            return $"http://{ip}:3081/MobApi/";
        }
        /// <summary>
        /// The result becomes the prefix of the web API branch in GetRenriLiaEndPoint.
        /// </summary>
        public string GetWebApiBaseAddress()
        {
            if (WebApiSvrIndex == 1) return WebApiBaseAddress1;
            return WebApiBaseAddress1;
        }
        public string WebApiBaseAddress1 { get => GetValueOrDefaultInternal(nameof(WebApiBaseAddress1), "https://api.possync.example:28443"); set => AddOrUpdateValueInternal(nameof(WebApiBaseAddress1), value); }
        public int WebApiSvrIndex { get => GetValueOrDefaultInternal(nameof(WebApiSvrIndex), 1); set => AddOrUpdateValueInternal(nameof(WebApiSvrIndex), value); }
        public int ApiConnectionMode { get => GetValueOrDefaultInternal(nameof(ApiConnectionMode), 0); set => AddOrUpdateValueInternal(nameof(ApiConnectionMode), value); }
        public string WebApiPosId { get => GetValueOrDefaultInternal<string>(nameof(WebApiPosId), string.Empty); set => AddOrUpdateValueInternal(nameof(WebApiPosId), value); }
        public string WebApiToken { get => GetValueOrDefaultInternal<string>(nameof(WebApiToken), string.Empty); set => AddOrUpdateValueInternal(nameof(WebApiToken), value); }
        /// <summary>
        /// Defaulting to DateTime.MinValue means an unset expiration compares earlier than any real
        /// date.
        /// </summary>
        public DateTime WebApiExpirationDate { get => GetValueOrDefaultInternal(nameof(WebApiExpirationDate), DateTime.MinValue); set => AddOrUpdateValueInternal(nameof(WebApiExpirationDate), value); }

        #region "Compteurs et codes facturation"
        /// <summary>
        /// Both counters start at 0 when never stored. This class only persists them and applies no
        /// reset logic itself.
        /// </summary>
        public int ResetSalesOrderIndexDay { get => GetValueOrDefaultInternal(nameof(ResetSalesOrderIndexDay), 0); set => AddOrUpdateValueInternal(nameof(ResetSalesOrderIndexDay), value); }
        public int SalesOrderIndex { get => GetValueOrDefaultInternal(nameof(SalesOrderIndex), 0); set => AddOrUpdateValueInternal(nameof(SalesOrderIndex), value); }
        #endregion

        #region "Paramètres globaux de l'application"
        public bool UseEmbeddedPrinter { get => GetValueOrDefaultInternal(nameof(UseEmbeddedPrinter), false); set => AddOrUpdateValueInternal(nameof(UseEmbeddedPrinter), value); }
        public string DefaultSalesTypeName { get => GetValueOrDefaultInternal<string>(nameof(DefaultSalesTypeName), string.Empty); set => AddOrUpdateValueInternal(nameof(DefaultSalesTypeName), value); }
        public string CustomPaymentTypes { get => GetValueOrDefaultInternal<string>(nameof(CustomPaymentTypes), string.Empty); set => AddOrUpdateValueInternal(nameof(CustomPaymentTypes), value); }
        /// <summary>
        /// When no palette has been saved, the named palette here is returned.
        /// </summary>
        public string ColorPaletteName { get => GetValueOrDefaultInternal(nameof(ColorPaletteName), "Blue Light"); set => AddOrUpdateValueInternal(nameof(ColorPaletteName), value); }
        #endregion
    }
}
