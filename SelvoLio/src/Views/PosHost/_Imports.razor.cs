/*
 * Empty placeholder type for the folder's imports; Execute does nothing.
 */
namespace SelvoLio.Views.PosHost;

public class _Imports
{
   protected void Execute()
   {
   }
}
