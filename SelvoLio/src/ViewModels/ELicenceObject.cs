namespace SelvoLio.ViewModels;

/// <summary>
/// What a licence request is for (the request wizard's "object" step).
/// </summary>
public enum ELicenceObject
{
    NewInstall,
    DemoInstall,
    TestInstall,
    PendingInstall,
    Reinstall,
    Renewal,
    Permanent,
    PermanentCode,
    RightOfUse,
    RightOfUseConnect,
    ExtendSubscriptionDuration,
    ExtendUpdateDuration,
    ExtendDemoDuration,
    ExtendTestDuration,
    AddOption,
    ChangeOwner,
    ExchangeDevice,
    FixIdentity,
    Middleware,
    Other
}
