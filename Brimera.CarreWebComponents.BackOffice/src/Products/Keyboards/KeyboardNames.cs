/*
 * Extension method that loads the keyboard-name configuration state through the API service and
 * wraps it in a KeyboardNameConfigurationStateManager.
 */
using Brimera.Objects;
using Brimera.Objects.Services.ApiServices;
using System.Text.Json;

namespace Brimera.CarreWebComponents.BackOffice.Products.Keyboards
{
    public static class KeyboardNames
    {
        public static async Task<KeyboardNameConfigurationStateManager> GetKeyboardNameManagerAsync(this SystemConfigurationStateApiService api)
        {
            // When the API returns no Data, a new empty state tagged with the keyboard-name item
            // code is used instead, so the manager always receives a non-null state.
            SystemConfigurationState? state = (await api.GetBusinessEntitySystemConfigurationStateApiAsync(SystemConfigurationItem.KeyboardName.Code)).Data ?? new SystemConfigurationState() { SystemConfigurationItemCode = SystemConfigurationItem.KeyboardName.Code };
            return new KeyboardNameConfigurationStateManager(state);
        }
    }
}
