/*
 * Terminal init, login and logout stages, each as in-progress, succeeded or failed; Uninitialized
 * is member 0 and so the default.
 */
namespace SelvoLio.Services.Nepting;

public enum ENepLoginState
{
    Uninitialized,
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
