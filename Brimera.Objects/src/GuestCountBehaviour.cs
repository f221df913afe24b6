using System.Linq;

namespace Brimera.Objects
{
    /// <summary>
    /// How an order's guest count is taken: asked at the till (MANUAL, the default 0) or counted
    /// from the products sold (AUTO). Id is what SalesType.GuestCountBehaviour stores.
    /// </summary>
    public class GuestCountBehaviour
    {
        public static readonly GuestCountBehaviour MANUAL = new GuestCountBehaviour(0, "MANUEL");
        public static readonly GuestCountBehaviour AUTO = new GuestCountBehaviour(1, "AUTO");

        public static readonly GuestCountBehaviour[] GuestCountBehaviours = { MANUAL, AUTO };

        private GuestCountBehaviour(int id, string name)
        {
            Id = id;
            Name = name;
        }

        public int Id { get; }
        public string Name { get; }

        public static GuestCountBehaviour GetById(int id) => GuestCountBehaviours.FirstOrDefault(it => it.Id == id) ?? MANUAL;
        public static GuestCountBehaviour GetByName(string name) => GuestCountBehaviours.FirstOrDefault(it => it.Name == name) ?? MANUAL;

        public override string ToString() => Name;
    }
}
