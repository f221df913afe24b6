/*
 * MESSAGE command whose ToJson serializes only the Message payload; Message is null until it is
 * assigned, despite the null-forgiving initializer.
 */
using Brimera.Objects.Messaging.Commands.Core;

namespace Brimera.Objects.Messaging.Commands.Hardware;

public sealed class MessageCommand : CommandRequest
{
    public override ECommandName Command => ECommandName.MESSAGE;
    public Message Message { get; set; } = null!;
    public override string ToJson() => ObjectHelper.SerializeObject(Message);
}
