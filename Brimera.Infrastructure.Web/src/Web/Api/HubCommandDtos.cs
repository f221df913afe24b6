namespace Brimera.Infrastructure.Web.Api
{
    /// <summary>
    /// Body of <c>api/pos/{posMachineId}/command</c>: the command name and its payload as JSON.
    /// </summary>
    public sealed record SendCommandRequest(string Command, string Payload);

    /// <summary>
    /// The hub's answer to a command or an API request; Data holds the register's reply as JSON.
    /// </summary>
    public sealed class CommandResponse
    {
        public bool Success { get; set; }
        public string? ErrorMessage { get; set; }
        public string? Data { get; set; }
    }
}
