using System.Linq;

namespace Brimera.Objects
{
    /// <summary>
    /// What the Z close does with orders still to be prepared: warn, ignore them, or refuse to
    /// close. The Condition text is the stored value (EndOfServiceOptions.ActionBeforeClose).
    /// </summary>
    public class ActionBeforeCloseCondition
    {
        public static readonly ActionBeforeCloseCondition Warn = new ActionBeforeCloseCondition() { Condition = "warn", Label = "AVERTIR DES COMMANDES EN COURS" };
        public static readonly ActionBeforeCloseCondition Ignore = new ActionBeforeCloseCondition() { Condition = "ignore", Label = "IGNORER LES COMMANDES EN COURS" };
        public static readonly ActionBeforeCloseCondition Error = new ActionBeforeCloseCondition() { Condition = "error", Label = "REFUSER LA CLOTURE" };

        public static ActionBeforeCloseCondition[] GetConditions() => new[] { Warn, Ignore, Error };

        /// <summary>An unknown, null or empty value gives Warn.</summary>
        public static ActionBeforeCloseCondition GetByCondition(string condition) => GetConditions().FirstOrDefault(it => it.Condition == condition) ?? Warn;

        public string Condition { get; set; }
        public string Label { get; set; }
    }

    /// <summary>
    /// What the till does once the Z is closed. The Action text is the stored value
    /// (EndOfServiceOptions.ActionAfterClose).
    /// </summary>
    public class AfterZCloseAction
    {
        public static readonly AfterZCloseAction GoBackward = new AfterZCloseAction() { Action = "goBackward", Label = "RETOUR A L'ECRAN PRECEDENT" };
        public static readonly AfterZCloseAction Disconnect = new AfterZCloseAction() { Action = "disconnect", Label = "DECONNEXION" };
        public static readonly AfterZCloseAction Shutdown = new AfterZCloseAction() { Action = "shutdown", Label = "ARRET DU POSTE" };
        public static readonly AfterZCloseAction CloseExe = new AfterZCloseAction() { Action = "closeExe", Label = "FERMETURE DE L'APPLICATION" };
        public static readonly AfterZCloseAction RestartExe = new AfterZCloseAction() { Action = "restartExe", Label = "REDEMARRAGE DE L'APPLICATION" };
        public static readonly AfterZCloseAction Restart = new AfterZCloseAction() { Action = "restart", Label = "REDEMARRAGE DU POSTE" };

        public static AfterZCloseAction[] GetActions() => new[] { GoBackward, Disconnect, Shutdown, CloseExe, RestartExe, Restart };

        /// <summary>An unknown, null or empty value gives GoBackward.</summary>
        public static AfterZCloseAction GetByAction(string action) => GetActions().FirstOrDefault(it => it.Action == action) ?? GoBackward;

        public string Action { get; set; }
        public string Label { get; set; }
    }

    /// <summary>
    /// How often the Z closes on its own. The Value text is the stored value
    /// (EndOfServiceOptions.AutoZCloseFrequencyValue).
    /// </summary>
    public class AutoZCloseFrequency
    {
        public static readonly AutoZCloseFrequency Never = new AutoZCloseFrequency() { Value = "never", Label = "JAMAIS" };
        public static readonly AutoZCloseFrequency Daily = new AutoZCloseFrequency() { Value = "daily", Label = "CHAQUE JOUR" };

        public static AutoZCloseFrequency[] GetFrequencies() => new[] { Never, Daily };

        /// <summary>An unknown, null or empty value gives Never.</summary>
        public static AutoZCloseFrequency GetByValue(string value) => GetFrequencies().FirstOrDefault(it => it.Value == value) ?? Never;

        public string Value { get; set; }
        public string Label { get; set; }
    }
}
