namespace Brimera.Objects
{
    /// <summary>
    /// When a sales type prints the receipt at cash-in: always (AUTO), or only when the cashier
    /// asks (MANUAL). A sales type stores the Id.
    /// </summary>
    public class PrintReceiptMode
    {
        public static readonly PrintReceiptMode AUTO = new PrintReceiptMode(0, "AUTOMATIQUE");
        public static readonly PrintReceiptMode MANUAL = new PrintReceiptMode(1, "SUR DEMANDE");

        public static readonly PrintReceiptMode[] PrintReceiptModes = { AUTO, MANUAL };

        private PrintReceiptMode(int id, string name)
        {
            Id = id;
            Name = name;
        }

        public int Id { get; }
        public string Name { get; }

        public static PrintReceiptMode GetById(int id) => System.Linq.Enumerable.FirstOrDefault(PrintReceiptModes, it => it.Id == id) ?? AUTO;

        public static PrintReceiptMode GetByName(string name) => System.Linq.Enumerable.FirstOrDefault(PrintReceiptModes, it => it.Name == name);
    }
}
