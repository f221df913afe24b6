/*
 * Lets an overlay be cancelled through its single Cancel method.
 */
namespace SelvoLio.Views.KioskBlazor.Overlays;

public interface ICancellableOverlay
{
    void Cancel();
}
