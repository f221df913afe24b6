namespace SelvoLio.Services;

/// <summary>
/// The kiosk's idle-timeout service: the same control as IInactivityTimeoutService, registered
/// apart so the kiosk screens and the till each keep their own timer.
/// </summary>
public interface IKioskInactivityTimeoutService : IInactivityTimeoutService
{
}
