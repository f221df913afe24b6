/*
 * Declares checking whether biometric authentication is available and running it from a request.
 */
using System.Threading.Tasks;
using Brimera.TechnicalServices;

namespace SelvoLio.TechnicalServices
{
    public interface IBiometryService
    {
        Task<bool> IsAvailableAsync();
        Task<AuthenticationResult> AuthenticateAsync(AuthenticationRequest authenticationRequest);
    }
}
