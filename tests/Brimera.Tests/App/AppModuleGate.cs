namespace Brimera.Tests.App;

/// <summary>
/// SelvoLio's assembly runs the Windows App SDK module initializer
/// (003 src/Microsoft/Windows/ApplicationModel/WindowsAppRuntime/Common), which loads
/// Microsoft.WindowsAppRuntime.dll and fails off Windows, so no test can load the app's assembly
/// yet. Set Reason to null once that initializer is Windows-only: these tests then run (they pass
/// with it gated).
/// </summary>
internal static class AppModuleGate
{
    public const string Reason = "SelvoLio's Windows App SDK module initializer fails off Windows";
}
