/*
 * Empty placeholder type whose Execute method does nothing.
 */
namespace SelvoLio.Views.KioskBlazor
{
    public class _Imports
    {
        protected void Execute()
        {
        }
    }
}
