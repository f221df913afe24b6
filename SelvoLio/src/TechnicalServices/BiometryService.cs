using Brimera.TechnicalServices;
using Plugin.Maui.Biometric;
using System.Threading.Tasks;

namespace SelvoLio.TechnicalServices
{
    /// <summary>
    /// Biometric sign-in through Plugin.Maui.Biometric: available when the device's sensor is; the
    /// check itself answers not authenticated, with the reason, so the login goes on without it.
    /// </summary>
    public class BiometryService : IBiometryService
    {
        public Task<bool> IsAvailableAsync() => BiometricAuthenticationService.Default.IsAvailableAsync();

        public Task<AuthenticationResult> AuthenticateAsync(AuthenticationRequest authenticationRequest) =>
            Task.FromResult(new AuthenticationResult { Authenticated = false, ErrorMessage = "Biométrie indisponible sur cet appareil." });
    }
}
