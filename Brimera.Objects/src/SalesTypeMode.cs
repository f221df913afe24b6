using System.Linq;

namespace Brimera.Objects
{
    /// <summary>
    /// What the direct sales type (DIR) opens as: itself, or a choice of on site and take away
    /// (SPEMP), or of on site, delivery and take away (SPLIVEMP). On site (SP) and terrace (TER)
    /// sell as themselves, or also as lemonade (SPLIM, TERLIM). Id is what SalesType.SalesTypeModeId
    /// stores; it counts within the modes of the type's code, 0 being the type itself.
    /// </summary>
    public class SalesTypeMode
    {
        public static readonly SalesTypeMode DIR = new SalesTypeMode(0, "DIR", "DIRECT");
        public static readonly SalesTypeMode SPEMP = new SalesTypeMode(1, "SPEMP", "SUR PLACE / EMPORTER");
        public static readonly SalesTypeMode SPLIVEMP = new SalesTypeMode(2, "SPLIVEMP", "SUR PLACE / LIVRAISON / EMPORTER");

        public static readonly SalesTypeMode SP = new SalesTypeMode(0, "SP", "SUR PLACE");
        public static readonly SalesTypeMode SPLIM = new SalesTypeMode(1, "SPLIM", "SUR PLACE / LIMONADE");
        public static readonly SalesTypeMode TER = new SalesTypeMode(0, "TER", "TERRASSE");
        public static readonly SalesTypeMode TERLIM = new SalesTypeMode(1, "TERLIM", "TERRASSE / LIMONADE");

        public static readonly SalesTypeMode[] SalesTypeModes = { DIR, SPEMP, SPLIVEMP };
        private static readonly SalesTypeMode[] S_SPModes = { SP, SPLIM };
        private static readonly SalesTypeMode[] S_TERModes = { TER, TERLIM };

        private SalesTypeMode(int id, string code, string name)
        {
            Id = id;
            Code = code;
            Name = name;
        }

        public int Id { get; }
        public string Code { get; }
        public string Name { get; }

        /// <summary>An unknown id gives DIR.</summary>
        public static SalesTypeMode GetById(int id) => SalesTypeModes.FirstOrDefault(it => it.Id == id) ?? DIR;

        /// <summary>The mode of that id among the modes of the sales type code; SP and TER have their own, every other code the DIR ones.</summary>
        public static SalesTypeMode GetById(int id, string code)
        {
            SalesTypeMode[] modes = code == "SP" ? S_SPModes : code == "TER" ? S_TERModes : null;
            return modes == null ? GetById(id) : modes.FirstOrDefault(it => it.Id == id) ?? modes[0];
        }

        public override string ToString() => Name;
    }
}
