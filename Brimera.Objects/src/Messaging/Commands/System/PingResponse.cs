/*
 * Ping reply whose Message defaults to "Pong", with the timestamp kept as a string.
 */
namespace Brimera.Objects.Messaging.Commands.System;

public sealed class PingResponse
{
    public string Message { get; set; } = "Pong";
    public string Timestamp { get; set; }
}
