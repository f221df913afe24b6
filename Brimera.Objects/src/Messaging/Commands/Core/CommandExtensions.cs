namespace Brimera.Objects.Messaging.Commands.Core;

public static class CommandExtensions
{
    /// <summary>
    /// Convertit une ECommandName vers sa représentation textuelle.
    /// </summary>
    public static string ToCommandString(this ECommandName command) => command.ToString();

    /// <summary>
    /// Convertit une chaîne, sans tenir compte de la casse, vers un ECommandName.
    /// </summary>
    public static ECommandName? FromString(string commandString)
    {
        // Case-insensitive, so "ping" maps to PING; an unknown name gives null. Numeric strings
        // also parse as values, as Enum.TryParse allows.
        return Enum.TryParse<ECommandName>(commandString, true, out var result) ? result : null;
    }

    /// <summary>
    /// Vérifie si une chaîne correspond à une commande valide.
    /// </summary>
    public static bool IsValidCommand(string commandString)
    {
        // Same parse as FromString, so both agree on what counts as valid.
        return Enum.TryParse<ECommandName>(commandString, true, out _);
    }
}
