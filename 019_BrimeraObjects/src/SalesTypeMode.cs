using System.Linq;

namespace Brimera.Objects
{
    /// <summary>
    /// What the direct sales type (DIR) opens as: itself, or a choice of on site and take away
    /// (SPEMP), or of on site, delivery and take away (SPLIVEMP). Id is what SalesType.SalesTypeModeId stores.
    /// </summary>
    public class SalesTypeMode
    {
        public static readonly SalesTypeMode DIR = new SalesTypeMode(0, "DIR", "DIRECT");
        public static readonly SalesTypeMode SPEMP = new SalesTypeMode(1, "SPEMP", "SUR PLACE / EMPORTER");
        public static readonly SalesTypeMode SPLIVEMP = new SalesTypeMode(2, "SPLIVEMP", "SUR PLACE / LIVRAISON / EMPORTER");

        public static readonly SalesTypeMode[] SalesTypeModes = { DIR, SPEMP, SPLIVEMP };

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

        public override string ToString() => Name;
    }
}
