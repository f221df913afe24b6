#if WINDOWS
// Windows App SDK bootstrap: it loads Microsoft.WindowsAppRuntime.dll, which exists only on Windows.
namespace Microsoft.Windows.Foundation.UndockedRegFreeWinRTCS
{
    internal class AutoInitialize
    {
        internal static void AccessWindowsAppSDK()
        {
            // The base directory and process id are published as environment variables before the
            // native loader is called, because the loader reads them to find the runtime beside
            // the app.
            System.Environment.SetEnvironmentVariable("MICROSOFT_WINDOWSAPPRUNTIME_BASE_DIRECTORY", System.AppContext.BaseDirectory);
            System.Environment.SetEnvironmentVariable(
                "MICROSOFT_WINDOWSAPPRUNTIME_BASE_DIRECTORY_PID", System.Environment.ProcessId.ToString(System.Globalization.CultureInfo.InvariantCulture));

            // This must come after both variables are set; calling it earlier would load without
            // the base directory.
            NativeMethods.WindowsAppRuntime_EnsureIsLoaded();
        }
    }
}
#endif
