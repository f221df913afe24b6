using Brimera.Objects;

namespace SelvoLio.ViewModels
{
    /// <summary>
    /// Represents a level separator in the POS cart
    /// </summary>
    public class PosSalesOrderDetailLevelModel : BaseObject
    {
        /// <summary>
        /// Both values are fixed at construction, so a change of level or request state needs a new
        /// instance rather than a property update.
        /// </summary>
        public PosSalesOrderDetailLevelModel(int level, bool isNextLevelToRequest)
        {
            Level = level;
            IsNextLevelToRequest = isNextLevelToRequest;
        }

        /// <summary>
        /// Level number
        /// </summary>
        public int Level { get; }

        /// <summary>
        /// True if this level is the next one to request
        /// </summary>
        public bool IsNextLevelToRequest { get; }
    }
}
