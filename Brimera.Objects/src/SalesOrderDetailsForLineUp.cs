/*
 * Holds one product's line-up figures: a name fixed at construction, a settable total count, and
 * two six-slot integer arrays, PlanificationTarget and SendDuration, which the constructor sets to
 * zero.
 */
using Brimera.Objects.Extensions;

using System.Text.Json.Serialization;

namespace Brimera.Objects
{
    public class SalesOrderDetailsForLineUp : BaseObject
    {
        #region Constructor
        public SalesOrderDetailsForLineUp(string productName)
        {
            this.ProductName = productName;
            // The arrays already start at zero from new int[6]. The bound 6 has to match their
            // length, or the loop throws IndexOutOfRangeException.
            for (int i = 0; i < 6; i++)
            {
                this.PlanificationTarget[i] = 0;
                this.SendDuration[i] = 0;
            }
        }
        #endregion Constructor

        #region Properties
        public string ProductName { get; private set; }
        public int TotalCount { get; set; }
        public int[] PlanificationTarget { get; private set; } = new int[6];
        public int[] SendDuration { get; private set; } = new int[6];
        #endregion Properties
    }
}
