namespace SelvoLio.Services.Nepting;

/// <summary>
/// Values of <see cref="NepTransactionResult.GlobalStatus"/>. The positive ones come from the
/// terminal's GLOBAL_STATUS (1 accepted, 2 aborted, 3 refused, 4 error); the negative ones are set
/// by the till itself when no answer came back (see NepTransactionClient: -1 unexpected error,
/// -2 cancelled or timed out).
/// </summary>
public static class NepGlobalStatus
{
    public const int OK = 1;
    public const int Aborted = 2;
    public const int Rejected = 3;
    public const int Error = 4;

    public const int Err_UnexpectedError = -1;
    public const int Err_Aborted = -2;

    /// <summary>Login not attempted because the Nepting configuration is incomplete.</summary>
    public const int Err_FailedLogin = -1;
}
