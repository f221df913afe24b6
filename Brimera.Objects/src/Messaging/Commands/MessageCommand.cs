/*
 * MESSAGE command carrying a Message; ToJson emits only that payload, and Message must be set
 * first because it starts null.
 */
using Brimera.Objects.Messaging.Commands.Core;

namespace Brimera.Objects.Messaging.Commands;

public sealed class MessageCommand : CommandRequest
{
    public override ECommandName Command => ECommandName.MESSAGE;
    public Message Message { get; set; } = null!;
    public override string ToJson() => ObjectHelper.SerializeObject(Message);
}
