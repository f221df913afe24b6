/*
 * GET_STATUS command with no payload; ToJson always returns an empty JSON object.
 */
using Brimera.Objects.Messaging.Commands.Core;

namespace Brimera.Objects.Messaging.Commands.System;

public sealed class GetStatusCommand : CommandRequest
{
    public override ECommandName Command => ECommandName.GET_STATUS;
    public override string ToJson() => """{}""";
}
