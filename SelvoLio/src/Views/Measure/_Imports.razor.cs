/*
 * Declares a class with no state and a single Execute method whose body is empty.
 */
namespace SelvoLio.Views.Measure;

public class _Imports
{
    protected void Execute()
    {
    }
}
