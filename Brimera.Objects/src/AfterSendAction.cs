using System.Linq;

namespace Brimera.Objects
{
    /// <summary>
    /// What the till does once a sales type's order is sent: stay on it (STAY, the default 0) or
    /// leave it (QUIT). Id is what SalesType.AfterSendActionId stores.
    /// </summary>
    public class AfterSendAction
    {
        public static readonly AfterSendAction STAY = new AfterSendAction(0, "RESTER");
        public static readonly AfterSendAction QUIT = new AfterSendAction(1, "QUITTER");

        public static readonly AfterSendAction[] AfterSendActions = { STAY, QUIT };

        private AfterSendAction(int id, string name)
        {
            Id = id;
            Name = name;
        }

        public int Id { get; }
        public string Name { get; }

        public static AfterSendAction GetById(int id) => AfterSendActions.FirstOrDefault(it => it.Id == id) ?? STAY;
        public static AfterSendAction GetByName(string name) => AfterSendActions.FirstOrDefault(it => it.Name == name) ?? STAY;

        public override string ToString() => Name;
    }
}
