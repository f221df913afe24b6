/*
 * Keeps named application settings in the store inherited from CommonSettingsService and passes a
 * fixed fallback with every read. Each property reads through GetValueOrDefaultInternal on every
 * get and writes through AddOrUpdateValueInternal on every set. A few properties are derived
 * rather than stored: the mobile API endpoint is built from the saved address and the current
 * connection mode, and the connection mode is remapped when it is read.
 */
using System;
using Brimera.ApplicationObjects;
using Brimera.Objects;
using Brimera.Objects.Services.BusinessServices;
using Brimera.TechnicalServices;
using SelvoLio.TechnicalServices;

namespace SelvoLio.BusinessServices
{
    /// <summary>
    /// Each setting's storage key comes from nameof on its own property. Renaming a property
    /// therefore changes its key, and a value saved under the old name is no longer read.
    /// </summary>
    public class SuperSettingsService : CommonSettingsService, ISuperSettingsService
    {
        #region Interface ISuperSettingsService

        public string PosMachineId
        {
            get { return GetValueOrDefaultInternal(nameof(PosMachineId), string.Empty); }
            set { AddOrUpdateValueInternal(nameof(PosMachineId), value); }
        }

        public string PosMachineName
        {
            get { return GetValueOrDefaultInternal(nameof(PosMachineName), string.Empty); }
            set { AddOrUpdateValueInternal(nameof(PosMachineName), value); }
        }

        public string RenriLiaIp
        {
            get { return GetValueOrDefaultInternal(nameof(RenriLiaIp), string.Empty); }
            set { AddOrUpdateValueInternal(nameof(RenriLiaIp), value); }
        }

        public string BusinessDeviceId
        {
            get { return GetValueOrDefaultInternal(nameof(BusinessDeviceId), string.Empty); }
            set { AddOrUpdateValueInternal(nameof(BusinessDeviceId), value); }
        }

        /// <summary>
        /// Recomputed on every read from the stored RenriLiaIp and the current connection mode;
        /// nothing is cached.
        /// </summary>
        public string RenriLiaEndpoint
        {
            get { return GetRenriLiaEndPoint(RenriLiaIp); }
        }

        public string GetRenriLiaEndPoint(string ip)
        {
            if (BusinessContext.Current.UseWebApiConnection)
            {
                // In this mode the ip argument is ignored. The URL is built from the base address
                // and the stored WebApiPosId.
                return $"{GetWebApiBaseAddress()}/api/v1/mobile/{WebApiPosId}/";
            }
            // Contains checks for a substring anywhere in the text, not only a prefix.
            if (ip != null && ip.Contains("https"))
            {
                return $"{ip}/MobApi/";
            }
            // A colon here is taken to mean the address already carries its own port, so the
            // default port 3081 is not appended.
            if (ip != null && ip.Contains(":"))
            {
                return $"http://{ip}/MobApi/";
            }
            // No address yet (an unpaired till): this machine.
            return $"http://{(string.IsNullOrEmpty(ip) ? "127.0.0.1" : ip)}:3081/MobApi/";
        }

        /// <summary>
        /// This returns WebApiBaseAddress1 directly; WebApiSvrIndex is not consulted here.
        /// </summary>
        public string GetWebApiBaseAddress()
        {
            return WebApiBaseAddress1;
        }

        public string HubBaseAddress
        {
            get { return GetValueOrDefaultInternal(nameof(HubBaseAddress), "https://hub01.pos-hub.example/"); }
            set { AddOrUpdateValueInternal(nameof(HubBaseAddress), value); }
        }

        public string PeltarixActivationBaseAddress
        {
            get { return GetValueOrDefaultInternal(nameof(PeltarixActivationBaseAddress), "https://activation.pos-hub.example/"); }
            set { AddOrUpdateValueInternal(nameof(PeltarixActivationBaseAddress), value); }
        }

        public string HubStoreName
        {
            get { return GetValueOrDefaultInternal(nameof(HubStoreName), string.Empty); }
            set { AddOrUpdateValueInternal(nameof(HubStoreName), value); }
        }

        public string WebApiBaseAddress1
        {
            get { return GetValueOrDefaultInternal(nameof(WebApiBaseAddress1), "https://api.pos-cloud.example"); }
            set { AddOrUpdateValueInternal(nameof(WebApiBaseAddress1), value); }
        }

        public int WebApiSvrIndex
        {
            get { return GetValueOrDefaultInternal(nameof(WebApiSvrIndex), 1); }
            set { AddOrUpdateValueInternal(nameof(WebApiSvrIndex), value); }
        }

        public int ApiConnectionMode
        {
            get
            {
                // The remapping happens only on read. The setter stores whatever it is given, so
                // the stored value can still be Pc, while every getter call reports it as 0. Any
                // other stored value is returned unchanged.
                var mode = GetValueOrDefaultInternal(nameof(ApiConnectionMode), 0);
                return mode == (int)EApiConnectionMode.Pc ? 0 : mode;   // forcer web-api-locale si l'utilisateur revient du bypass
            }
            set { AddOrUpdateValueInternal(nameof(ApiConnectionMode), value); }
        }

        public string WebApiPosId
        {
            get { return GetValueOrDefaultInternal(nameof(WebApiPosId), string.Empty); }
            set { AddOrUpdateValueInternal(nameof(WebApiPosId), value); }
        }

        public string WebApiToken
        {
            get { return GetValueOrDefaultInternal(nameof(WebApiToken), string.Empty); }
            set { AddOrUpdateValueInternal(nameof(WebApiToken), value); }
        }

        public DateTime WebApiExpirationDate
        {
            // An unset expiration reads as DateTime.MinValue, which compares as earlier than any
            // real date.
            get { return GetValueOrDefaultInternal(nameof(WebApiExpirationDate), DateTime.MinValue); }
            set { AddOrUpdateValueInternal(nameof(WebApiExpirationDate), value); }
        }

        public int ResetSalesOrderIndexDay
        {
            get { return GetValueOrDefaultInternal(nameof(ResetSalesOrderIndexDay), 0); }
            set { AddOrUpdateValueInternal(nameof(ResetSalesOrderIndexDay), value); }
        }

        public int SalesOrderIndex
        {
            // This index and ResetSalesOrderIndexDay are stored as separate keys. Nothing in this
            // class ties one to the other, so callers must update both.
            get { return GetValueOrDefaultInternal(nameof(SalesOrderIndex), 0); }
            set { AddOrUpdateValueInternal(nameof(SalesOrderIndex), value); }
        }

        public bool UseEmbeddedPrinter
        {
            get { return GetValueOrDefaultInternal(nameof(UseEmbeddedPrinter), false); }
            set { AddOrUpdateValueInternal(nameof(UseEmbeddedPrinter), value); }
        }

        public bool UseAppToAppNepting
        {
            get { return GetValueOrDefaultInternal(nameof(UseAppToAppNepting), false); }
            set { AddOrUpdateValueInternal(nameof(UseAppToAppNepting), value); }
        }

        public string DefaultSalesTypeName
        {
            get { return GetValueOrDefaultInternal(nameof(DefaultSalesTypeName), string.Empty); }
            set { AddOrUpdateValueInternal(nameof(DefaultSalesTypeName), value); }
        }

        public string CustomPaymentTypes
        {
            get { return GetValueOrDefaultInternal(nameof(CustomPaymentTypes), string.Empty); }
            set { AddOrUpdateValueInternal(nameof(CustomPaymentTypes), value); }
        }

        public string ColorPaletteName
        {
            // The fallback palette name is "White" rather than empty, unlike the other string
            // settings.
            get { return GetValueOrDefaultInternal(nameof(ColorPaletteName), "White"); }
            set { AddOrUpdateValueInternal(nameof(ColorPaletteName), value); }
        }

        #endregion Interface ISuperSettingsService
    }
}
