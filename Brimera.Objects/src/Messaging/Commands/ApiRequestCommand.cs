/*
 * API_REQUEST command whose ToJson serializes only the wrapped ApiRequest payload, not the command
 * object itself.
 */
using Brimera.Objects.Api.Universal;
using Brimera.Objects.Messaging.Commands.Core;

namespace Brimera.Objects.Messaging.Commands;

public sealed class ApiRequestCommand : CommandRequest
{
    public override ECommandName Command => ECommandName.API_REQUEST;
    public ApiRequest ApiRequest { get; set; }
    public override string ToJson() => ObjectHelper.SerializeObject(ApiRequest);
}
