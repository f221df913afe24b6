/*
 * Base for commands: each one names its ECommandName, records its UTC creation time and serializes
 * itself.
 */
namespace Brimera.Objects.Messaging.Commands.Core;

public abstract class CommandRequest
{
    public abstract ECommandName Command { get; }
    public DateTime Timestamp { get; set; } = DateTime.UtcNow;
    public abstract string ToJson();
}
