/*
 * Cash counter input, scan counter input and scan status enums; the first member of each is its
 * default.
 */
namespace SelvoLio.ViewModels
{
    public enum ECashCounterInput
    {
        Calculator,
        Cash,
        Camera
    }

    public enum EScanCounterInput
    {
        Keyboard,
        Camera
    }

    public enum EScanStatus
    {
        Inactive,
        Active,
        Finished
    }
}
