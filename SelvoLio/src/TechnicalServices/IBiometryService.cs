/*
 * Checks whether biometric authentication is available and runs it with an AuthenticationRequest,
 * both asynchronously.
 */
using Brimera.TechnicalServices;
using System.Threading.Tasks;

namespace SelvoLio.TechnicalServices
{
    public interface IBiometryService
    {
        Task<bool> IsAvailableAsync();

        Task<AuthenticationResult> AuthenticateAsync(AuthenticationRequest authenticationRequest);
    }
}
