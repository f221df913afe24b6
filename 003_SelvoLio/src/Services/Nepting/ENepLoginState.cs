namespace SelvoLio.Services.Nepting;

public enum ENepLoginState
{
    NotInitialized,
    Initializing,
    InitFailed,
    Initialized,
    LoggingIn,
    LoggedIn,
    LoginFailed,
    LoggingOut,
    LoggedOut,
    LogoutFailed,
}
