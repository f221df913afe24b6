#if WINDOWS
// Windows App SDK bootstrap: it loads Microsoft.WindowsAppRuntime.dll, which exists only on Windows.
namespace Microsoft.Windows.Foundation.UndockedRegFreeWinRTCS
{
    using System.Runtime.InteropServices;

    static class NativeMethods
    {
        [DllImport("Microsoft.WindowsAppRuntime.dll", CharSet = CharSet.Unicode, ExactSpelling = true, EntryPoint = "WindowsAppRuntime_EnsureIsLoaded")]
        internal static extern int WindowsAppRuntime_EnsureIsLoaded();
    }
}
#endif
