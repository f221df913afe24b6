/*
 * Carries a print outcome; PrinterService leaves Code at 0 and Message unset on success.
 */
namespace Brimera.TechnicalServices
{
    public class PrintResult
    {
        public Int32 Code { get; set; }

        public String Message { get; set; }

    }
}
