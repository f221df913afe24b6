/*
 * PING command with no payload; ToJson always returns an empty JSON object.
 */
using Brimera.Objects.Messaging.Commands.Core;

namespace Brimera.Objects.Messaging.Commands.System;

public sealed class PingCommand : CommandRequest
{
    public override ECommandName Command => ECommandName.PING;
    public override string ToJson() => """{}""";
}
