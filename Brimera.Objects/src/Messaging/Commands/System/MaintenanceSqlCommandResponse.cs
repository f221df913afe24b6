/*
 * Reply reporting whether the statement was authorized and executed, together with a row count and
 * a message.
 */
namespace Brimera.Objects.Messaging.Commands.System;

public sealed class MaintenanceSqlCommandResponse
{
    public bool Authorized { get; set; }
    public bool Executed { get; set; }
    public int Rows { get; set; }
    public string Message { get; set; }
}
