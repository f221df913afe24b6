/*
 * Pairs a code with a display text for one validation message.
 */
namespace Brimera.Objects
{
    public class ZValidationItem
    {
        public string Code { get; set; }
        public string Text { get; set; }

        public ZValidationItem()
        {
        }
    }
}
