/*
 * String constants for message names and request types, held in two static classes.
 */
namespace SelvoLio.Services.Nepting;

/// <summary>
/// Each value equals its constant's name, so nameof(PosRequest) yields the same text.
/// </summary>
public static class NepMessageName
{
    public const string PosRequest = "PosRequest";
    public const string PosResponse = "PosResponse";
    public const string EftResponse = "EftResponse";
    public const string PosAbort = "PosAbort";
    public const string EftDisplay = "EftDisplay";
    public const string EftSimpleQuestion = "EftSimpleQuestion";
}

/// <summary>
/// Values equal their constant names except DebitDiffered, whose value is "Debit_Differed" with an
/// underscore.
/// </summary>
public static class NepRequestType
{
    public const string Login = "Login";
    public const string Logout = "Logout";
    public const string Debit = "Debit";
    public const string Refund = "Refund";
    public const string Reversal = "Reversal";
    public const string Reprint = "Reprint";

    public const string DebitDiffered = "Debit_Differed";

    public const string LastTransaction = "LastTransaction";
    public const string FetchOfflineTrs = "FetchOfflineTrs";
}
