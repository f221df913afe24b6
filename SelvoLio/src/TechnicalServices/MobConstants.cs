/*
 * Username and password as public constants; any assembly that references them embeds the values
 * when compiled.
 */
namespace SelvoLio.TechnicalServices
{
    public static class MobConstants
    {
        public const string Username = "<username>";
        public const string Password = "<password>";
    }
}
