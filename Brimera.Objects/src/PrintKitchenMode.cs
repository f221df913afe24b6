using System.Linq;

namespace Brimera.Objects
{
    /// <summary>
    /// Whether a sales type's orders go to the kitchen printers on request (MANUAL, the default 0)
    /// or by themselves (AUTO). Id is what SalesType.PrintKitchenModeId stores.
    /// </summary>
    public class PrintKitchenMode
    {
        public static readonly PrintKitchenMode MANUAL = new PrintKitchenMode(0, "MANUEL");
        public static readonly PrintKitchenMode AUTO = new PrintKitchenMode(1, "AUTO");

        public static readonly PrintKitchenMode[] PrintKitchenModes = { MANUAL, AUTO };

        private PrintKitchenMode(int id, string name)
        {
            Id = id;
            Name = name;
        }

        public int Id { get; }
        public string Name { get; }

        public static PrintKitchenMode GetById(int id) => PrintKitchenModes.FirstOrDefault(it => it.Id == id) ?? MANUAL;
        public static PrintKitchenMode GetByName(string name) => PrintKitchenModes.FirstOrDefault(it => it.Name == name) ?? MANUAL;

        public override string ToString() => Name;
    }
}
