/*
 * Keeps a fixed catalogue of printer destinations: none, four bar, four kitchen and four
 * preparation printers. Each is a shared static PrintLocation that holds an EPrintLocation id, a
 * name and a display name. A dictionary built on first use indexes these instances by id; GetById
 * and GetByName look them up and fall back to CUISINE1 when nothing matches. Two other helpers
 * work on combined EPrintLocation values: one ORs an array into a single value, and the other
 * lists the display names of the flags a value contains.
 */
namespace Brimera.Objects
{
    using System.Collections.Generic;
    using System.Text;

    public class PrintLocation
    {
        #region static members
        /// <summary>
        /// Cache behind PrintLocations; it stays null until the first read of that property fills
        /// it.
        /// </summary>
        private static Dictionary<EPrintLocation, PrintLocation> S_PrintLocations = null;
        /// <summary>
        /// These instances are shared. Every lookup returns the same objects, so setting a property
        /// on a returned PrintLocation changes it for every caller. Static field initializers run
        /// before PrintLocations can be read, so the dictionary never receives a null instance.
        /// </summary>
        public static PrintLocation NONE = new PrintLocation { Id = EPrintLocation.None, Name = "AUCUNE", DisplayName = "AUCUNE" };
        public static PrintLocation BAR1 = new PrintLocation { Id = EPrintLocation.BarPrinter1, Name = "BAR 1", DisplayName = "BAR 1" };
        public static PrintLocation BAR2 = new PrintLocation { Id = EPrintLocation.BarPrinter2, Name = "BAR 2", DisplayName = "BAR 2" };
        public static PrintLocation BAR3 = new PrintLocation { Id = EPrintLocation.BarPrinter3, Name = "BAR 3", DisplayName = "BAR 3" };
        public static PrintLocation BAR4 = new PrintLocation { Id = EPrintLocation.BarPrinter4, Name = "BAR 4", DisplayName = "BAR 4" };

        public static PrintLocation CUISINE1 = new PrintLocation { Id = EPrintLocation.KitchenPrinter1, Name = "CUISINE 1", DisplayName = "CUISINE 1" };
        public static PrintLocation CUISINE2 = new PrintLocation { Id = EPrintLocation.KitchenPrinter2, Name = "CUISINE 2", DisplayName = "CUISINE 2" };
        public static PrintLocation CUISINE3 = new PrintLocation { Id = EPrintLocation.KitchenPrinter3, Name = "CUISINE 3", DisplayName = "CUISINE 3" };
        public static PrintLocation CUISINE4 = new PrintLocation { Id = EPrintLocation.KitchenPrinter4, Name = "CUISINE 4", DisplayName = "CUISINE 4" };

        public static PrintLocation PREPA1 = new PrintLocation { Id = EPrintLocation.PrepaPrinter1, Name = "PREPA 1", DisplayName = "PREPA 1" };
        public static PrintLocation PREPA2 = new PrintLocation { Id = EPrintLocation.PrepaPrinter2, Name = "PREPA 2", DisplayName = "PREPA 2" };
        public static PrintLocation PREPA3 = new PrintLocation { Id = EPrintLocation.PrepaPrinter3, Name = "PREPA 3", DisplayName = "PREPA 3" };
        public static PrintLocation PREPA4 = new PrintLocation { Id = EPrintLocation.PrepaPrinter4, Name = "PREPA 4", DisplayName = "PREPA 4" };
        #endregion

        #region public members

        public EPrintLocation Id { get; set; }
        public string Name { get; set; }
        public string DisplayName { get; set; }

        /// <summary>
        /// Tests the bar, kitchen and preparation flags in that fixed order using a bitwise AND, so
        /// one combined value can match several of them. Each match appends its display name
        /// followed by ", ". None is never tested, so a value that matches no flag gives an empty
        /// string.
        /// </summary>
        public static string GetDisplayName(EPrintLocation printLocations)
        {
            var sb = new StringBuilder();

            if ((printLocations & EPrintLocation.BarPrinter1) == EPrintLocation.BarPrinter1)
            {
                sb.Append($"{PrintLocation.BAR1.DisplayName}, ");
            }

            if ((printLocations & EPrintLocation.BarPrinter2) == EPrintLocation.BarPrinter2)
            {
                sb.Append($"{PrintLocation.BAR2.DisplayName}, ");
            }

            if ((printLocations & EPrintLocation.BarPrinter3) == EPrintLocation.BarPrinter3)
            {
                sb.Append($"{PrintLocation.BAR3.DisplayName}, ");
            }

            if ((printLocations & EPrintLocation.BarPrinter4) == EPrintLocation.BarPrinter4)
            {
                sb.Append($"{PrintLocation.BAR4.DisplayName}, ");
            }

            if ((printLocations & EPrintLocation.KitchenPrinter1) == EPrintLocation.KitchenPrinter1)
            {
                sb.Append($"{PrintLocation.CUISINE1.DisplayName}, ");
            }

            if ((printLocations & EPrintLocation.KitchenPrinter2) == EPrintLocation.KitchenPrinter2)
            {
                sb.Append($"{PrintLocation.CUISINE2.DisplayName}, ");
            }

            if ((printLocations & EPrintLocation.KitchenPrinter3) == EPrintLocation.KitchenPrinter3)
            {
                sb.Append($"{PrintLocation.CUISINE3.DisplayName}, ");
            }

            if ((printLocations & EPrintLocation.KitchenPrinter4) == EPrintLocation.KitchenPrinter4)
            {
                sb.Append($"{PrintLocation.CUISINE4.DisplayName}, ");
            }

            if ((printLocations & EPrintLocation.PrepaPrinter1) == EPrintLocation.PrepaPrinter1)
            {
                sb.Append($"{PrintLocation.PREPA1.DisplayName}, ");
            }

            if ((printLocations & EPrintLocation.PrepaPrinter2) == EPrintLocation.PrepaPrinter2)
            {
                sb.Append($"{PrintLocation.PREPA2.DisplayName}, ");
            }

            if ((printLocations & EPrintLocation.PrepaPrinter3) == EPrintLocation.PrepaPrinter3)
            {
                sb.Append($"{PrintLocation.PREPA3.DisplayName}, ");
            }

            if ((printLocations & EPrintLocation.PrepaPrinter4) == EPrintLocation.PrepaPrinter4)
            {
                sb.Append($"{PrintLocation.PREPA4.DisplayName}, ");
            }

            // Removes the trailing ", " left by the last append. For "BAR 1, " (length 7) the last
            // two characters are dropped, giving "BAR 1". An empty builder is left as it is.
            if (sb.Length > 2)
            {
                sb.Remove(sb.Length - 2, 2);
            }

            return sb.ToString();
        }


        /// <summary>
        /// ORs every element into one value, starting from None. An empty array returns None, and a
        /// null array throws a NullReferenceException in the foreach.
        /// </summary>
        public static EPrintLocation GetPrintLocationEnums(EPrintLocation[] printLocations)
        {
            EPrintLocation combined = EPrintLocation.None;
            foreach (var printLocation in printLocations)
            {
                combined = combined | printLocation;
            }

            return combined;
        }
        #endregion

        #region 

        /// <summary>
        /// An id that is not one of the thirteen registered keys returns CUISINE1 instead of null
        /// or an exception. Callers therefore cannot tell a miss from a real request for kitchen
        /// printer 1.
        /// </summary>
        public static PrintLocation GetById(EPrintLocation id)
        {
            if (PrintLocation.PrintLocations.ContainsKey(id) == false)
            {
                return PrintLocation.CUISINE1;
            }

            return PrintLocation.PrintLocations[id];
        }

        /// <summary>
        /// Compares Name, not DisplayName, using ==, which is an exact, case-sensitive ordinal
        /// match. "bar 1" or null finds nothing and returns CUISINE1, the same fallback that
        /// GetById uses.
        /// </summary>
        public static PrintLocation GetByName(string name)
        {
            foreach (var item in PrintLocation.PrintLocations.Values)
            {
                if (item.Name == name)
                {
                    return item;
                }
            }

            return PrintLocation.CUISINE1;
        }

        #endregion

        #region properties

        /// <summary>
        /// Built on first access from the static instances, with one entry per id, None included.
        /// Later reads return the same dictionary object, so any entry a caller adds or removes
        /// stays in place for every later lookup.
        /// </summary>
        public static Dictionary<EPrintLocation, PrintLocation> PrintLocations
        {
            get
            {
                if (S_PrintLocations == null)
                {
                    S_PrintLocations = new Dictionary<EPrintLocation, PrintLocation>();

                    S_PrintLocations.Add(EPrintLocation.None, PrintLocation.NONE);

                    S_PrintLocations.Add(EPrintLocation.BarPrinter1, PrintLocation.BAR1);
                    S_PrintLocations.Add(EPrintLocation.BarPrinter2, PrintLocation.BAR2);
                    S_PrintLocations.Add(EPrintLocation.BarPrinter3, PrintLocation.BAR3);
                    S_PrintLocations.Add(EPrintLocation.BarPrinter4, PrintLocation.BAR4);

                    S_PrintLocations.Add(EPrintLocation.KitchenPrinter1, PrintLocation.CUISINE1);
                    S_PrintLocations.Add(EPrintLocation.KitchenPrinter2, PrintLocation.CUISINE2);
                    S_PrintLocations.Add(EPrintLocation.KitchenPrinter3, PrintLocation.CUISINE3);
                    S_PrintLocations.Add(EPrintLocation.KitchenPrinter4, PrintLocation.CUISINE4);

                    S_PrintLocations.Add(EPrintLocation.PrepaPrinter1, PrintLocation.PREPA1);
                    S_PrintLocations.Add(EPrintLocation.PrepaPrinter2, PrintLocation.PREPA2);
                    S_PrintLocations.Add(EPrintLocation.PrepaPrinter3, PrintLocation.PREPA3);
                    S_PrintLocations.Add(EPrintLocation.PrepaPrinter4, PrintLocation.PREPA4);
                }

                return S_PrintLocations;
            }
        }
        #endregion
    }
}
