namespace Brimera.ZalneRex.Agent.Contracts;

/// <summary>What a gesture works on; a machine gesture targets the caisse's machines.</summary>
public enum ActionEntity
{
    Product,
    Machine
}

/// <summary>One input of a gesture's form.</summary>
/// <param name="Name">The caisse's own field name (produit_id, prix, caisses…).</param>
/// <param name="Type">"number" for an amount, anything else for text.</param>
/// <param name="Options">The allowed values, shown as a list; null for a free field.</param>
public sealed record ActionParameter(string Name, string Type = "text", string[]? Options = null);

/// <summary>A gesture of the host's action catalogue.</summary>
/// <param name="Tool">The tool name the server prepares it under.</param>
/// <param name="Opening">The assistant's first message when the gesture starts.</param>
/// <param name="Again">The suggestion that runs the gesture once more; empty when none.</param>
/// <param name="Next">The choices offered once the gesture has been applied; empty for a one-step gesture.</param>
public sealed record ActionDeclaration(
    string Tool,
    string Title,
    string Category,
    string Help,
    ActionEntity Entity,
    IReadOnlyList<ActionParameter> Parameters,
    string Opening,
    string Again,
    string[] Next);

/// <summary>
/// A modification the server prepared and the merchant must confirm by its <see cref="Id"/>.
/// </summary>
/// <param name="Type">The tool of the gesture that produced it.</param>
/// <param name="Summary">What the action will do, in a sentence.</param>
/// <param name="Before">The value before the change; empty when nothing is replaced.</param>
/// <param name="After">The value after the change.</param>
public sealed record ProposedAction(string Id, string Type, string Title, string Summary, string Before, string After);
