using System;
using Microsoft.Maui.Storage;

namespace SelvoLio.TechnicalServices
{
    /// <summary>
    /// The base class for Settings services.
    /// </summary>
    public class BaseSettingsService
    {
        /// <summary>
        /// Adds (or updates if exist) a settings value.
        /// If value is null and exist, the setting key is removed.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="key">Key for settings</param>
        /// <param name="value">Value to set</param>
        protected void AddOrUpdateValueInternal<T>(string key, T value)
        {
            // Removing a null value does not return, so the call still reaches Set below with
            // null; the removal only matters if that Set leaves the key absent.
            if (value == null)
                Remove(key);

            Preferences.Default.Set<T>(key, value);
        }

        /// <summary>
        /// Get the current value or the default value if not set.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="key">Key</param>
        /// <param name="defaultValue">Default value</param>
        /// <returns>Return the value or the default value</returns>
        protected static T GetValueOrDefaultInternal<T>(string key, T defaultValue = default)
        {
            // Starts as null so that both a missing key and a failed read fall through to
            // defaultValue.
            object valueDest = null;

            if (Preferences.Default.ContainsKey(key))
            {
                // A stored value of another type than T can make Get throw; that case is treated
                // as unset instead of failing the caller.
                try
                {
                    valueDest = Preferences.Default.Get(key, defaultValue);
                }
                catch
                {
                    valueDest = null;
                }
            }

            // Only a null result falls back here; a stored value equal to default(T), such as
            // false or 0, is returned as stored.
            if (valueDest == null)
                return defaultValue;
            else
                return (T)valueDest;
        }

        /// <summary>
        /// Remove the current value
        /// </summary>
        /// <param name="key">Key</param>
        protected void Remove(string key)
        {
            // Failures while removing are only written to the console, so callers never see an
            // exception from Remove.
            try
            {
                if (Preferences.Default.ContainsKey(key))
                {
                    Preferences.Default.Remove(key);
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine("Unable to remove: " + key + " Message: " + ex.Message);
            }
        }

        /// <summary>
        /// Clear all saved settings for this app
        /// </summary>
        public void ClearAll()
        {
            // This wipes every preference in the app's default store, including keys not defined
            // by these services.
            Preferences.Default.Clear();
        }
    }
}
