/*
 * Names the cash drawer to validate and whether a closing gap is wanted.
 */
namespace Brimera.Objects
{
    public class ZValidationRequest
    {
        public string CashDrawerCode { get; set; }
        public bool WithClosingGap { get; set; }
        public ZValidationRequest()
        {
        }
    }
}
