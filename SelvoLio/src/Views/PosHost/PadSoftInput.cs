/*
 * Exposes a static method that JavaScript interop calls as SoftInputResize.
 */
using Microsoft.JSInterop;

namespace SelvoLio.Views.PosHost;

public static class PadSoftInput
{
    [JSInvokable("SoftInputResize")]
    public static void Resize(bool on)
    {
    }
}
