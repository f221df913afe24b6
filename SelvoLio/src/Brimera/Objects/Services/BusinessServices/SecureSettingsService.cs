/*
 * Exposes the inherited SuperSecureSettingsService behaviour through ISecureSettingsService
 * without adding members.
 */
using SelvoLio.BusinessServices;

namespace Brimera.Objects.Services.BusinessServices;

public class SecureSettingsService : SuperSecureSettingsService, ISecureSettingsService
{
}
