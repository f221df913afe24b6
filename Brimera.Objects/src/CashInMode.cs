using System.Linq;

namespace Brimera.Objects
{
    /// <summary>
    /// Who opens and cashes in the orders of a sales type: any user (ALL, the default 0), or only
    /// the user who created the order (PerUser). Id is what SalesType.CashInModeId stores.
    /// </summary>
    public class CashInMode
    {
        public static readonly CashInMode ALL = new CashInMode(0, "TOUS LES UTILISATEURS");
        public static readonly CashInMode PerUser = new CashInMode(1, "PAR UTILISATEUR");

        public static readonly CashInMode[] CashInModes = { ALL, PerUser };

        private CashInMode(int id, string name)
        {
            Id = id;
            Name = name;
        }

        public int Id { get; }
        public string Name { get; }

        public static CashInMode GetById(int id) => CashInModes.FirstOrDefault(it => it.Id == id) ?? ALL;

        public static CashInMode GetByName(string name) => CashInModes.FirstOrDefault(it => it.Name == name);

        public override string ToString() => Name;
    }
}
