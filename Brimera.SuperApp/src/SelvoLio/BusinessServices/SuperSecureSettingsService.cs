/*
 * Exposes credential and server-selection settings as typed properties. Each getter reads the
 * value stored under the property's own name through the base class's GetValueOrDefaultInternal
 * and falls back to a default. Each setter writes the value back under that same name with
 * AddOrUpdateValueInternal.
 */
using Brimera.Objects.Services.BusinessServices;
using SelvoLio.TechnicalServices;

namespace SelvoLio.BusinessServices
{
    public class SuperSecureSettingsService : BaseSecureSettingsService, ISuperSecureSettingsService
    {
        public SuperSecureSettingsService() : base() { }

        /// <summary>
        /// Keys come from nameof, so renaming a property changes its storage key, and values saved
        /// under the old name would no longer be read.
        /// </summary>
        public string WebApiUser { get => GetValueOrDefaultInternal<string>(nameof(WebApiUser), string.Empty); set => AddOrUpdateValueInternal(nameof(WebApiUser), value); }
        public string WebApiPassword { get => GetValueOrDefaultInternal<string>(nameof(WebApiPassword), string.Empty); set => AddOrUpdateValueInternal(nameof(WebApiPassword), value); }

        public string CloudUserName { get => GetValueOrDefaultInternal<string>(nameof(CloudUserName), string.Empty); set => AddOrUpdateValueInternal(nameof(CloudUserName), value); }
        public string CloudPassword { get => GetValueOrDefaultInternal<string>(nameof(CloudPassword), string.Empty); set => AddOrUpdateValueInternal(nameof(CloudPassword), value); }
        /// <summary>
        /// Unlike the string settings here, which default to empty, this integer falls back to 2
        /// when nothing has been stored under its key.
        /// </summary>
        public int CloudSvrIndex { get => GetValueOrDefaultInternal(nameof(CloudSvrIndex), 2); set => AddOrUpdateValueInternal(nameof(CloudSvrIndex), value); }

        public string ServerSecretKey { get => GetValueOrDefaultInternal<string>(nameof(ServerSecretKey), string.Empty); set => AddOrUpdateValueInternal(nameof(ServerSecretKey), value); }
    }
}
