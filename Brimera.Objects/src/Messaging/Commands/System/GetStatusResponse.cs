/*
 * Status reply whose Status defaults to "online"; the version, uptime and last sale time are
 * strings.
 */
namespace Brimera.Objects.Messaging.Commands.System;

public sealed class GetStatusResponse
{
    public string Status { get; set; } = "online";
    public string Version { get; set; }
    public string Uptime { get; set; }
    public int ActiveTransactions { get; set; }
    public string LastSaleTimestamp { get; set; }
}
