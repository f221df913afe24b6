/*
 * Subclass of TouchApplication whose constructor passes false to the base constructor.
 */
namespace Brimera.ApplicationObjects
{
    public class CustomTouchApplication : TouchApplication
    {
        public CustomTouchApplication() : base(false)
        {
        }
    }
}
