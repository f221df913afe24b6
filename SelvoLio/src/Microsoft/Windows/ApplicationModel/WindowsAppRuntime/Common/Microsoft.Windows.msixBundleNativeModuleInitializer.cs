#if WINDOWS
// Windows App SDK bootstrap: it loads Microsoft.WindowsAppRuntime.dll, which exists only on Windows.
namespace Microsoft.Windows.ApplicationModel.WindowsAppRuntime.Common
{
    internal class AutoInitialize
    {
        /// <summary>
        /// Runs when the module loads, before any other code in the assembly, so the Windows App
        /// SDK runtime is ready before the first WinRT type is touched.
        /// </summary>
        [System.Runtime.CompilerServices.ModuleInitializer]
        internal static void InitializeWindowsAppSDK()
        {
			Microsoft.Windows.Foundation.UndockedRegFreeWinRTCS.AutoInitialize.AccessWindowsAppSDK();
        }
    }
}
#endif
