/*
 * Owns one native message handle from construction to Dispose. Every accessor passes that handle
 * to the interop layer and turns returned UTF-8 pointers into strings, or null when the pointer is
 * zero. The constructor throws on a zero handle, so a built instance never holds one.
 */
using Microsoft.Extensions.Logging;
using System.Text;

namespace SelvoLio.Services;

/// <summary>
/// Wrapper RAII sur un handle NepMessage natif — IDisposable pour libérer via FreeNepMessage.
/// </summary>
internal sealed class NepMessage : IDisposable
{
    private readonly nint _handle;

    internal NepMessage()
    {
        _handle = NepPosInterop.CreateNepMessage();

        if (_handle == IntPtr.Zero)
            throw new InvalidOperationException("CreateNepMessage a retourné un handle nul.");
    }

    internal void SetField(string name, string value)
    {
        var rc = NepPosInterop.SetNepField(_handle, name, value);

        // Writes fail loudly on a zero or negative code, whereas reads report a missing field as
        // null.
        if (rc <= 0)
            throw new InvalidOperationException($"SetNepField '{name}' echoue (code={rc})");
    }

    internal string? GetField(string name)
        => NepPosInterop.PtrToString(NepPosInterop.GetNepField(_handle, name));

    internal string? GetRepeatableField(string name, int index)
        => NepPosInterop.PtrToString(NepPosInterop.GetRepeatableNepField(_handle, name, index));

    internal string? GetFieldNameAt(int index)
        => NepPosInterop.PtrToString(NepPosInterop.GetNepFieldNameAt(_handle, index));

    internal int Send() => NepPosInterop.SendNepMessage(_handle);

    internal int Receive(int timeoutMs) => NepPosInterop.ReceiveNepMessage(_handle, timeoutMs);

    /// <summary>Logue les champs du NepMessage au niveau Debug (PASSWORD masqué).</summary>
    internal void LogFields(ILogger logger, string direction)
    {
        // Returning here when Debug is off skips all the native field walking.
        if (!logger.IsEnabled(LogLevel.Debug))
            return;

        var sb = new StringBuilder();
        sb.Append(direction).Append(':');

        var i = 0;
        while (true)
        {
            var name = GetFieldNameAt(i);

            if (name is null)
                break;

            // PASSWORD is masked, and a name whose value comes back null is logged with an empty
            // value.
            var value = name == "PASSWORD" ? "***" : GetField(name) ?? string.Empty;
            sb.Append("  ").Append(name).Append('=').Append(value);

            i++;
        }

        logger.LogDebug("{NepMsg}", sb.ToString());
    }

    /// <summary>
    /// The FreeNepMessage return code is discarded.
    /// </summary>
    public void Dispose() => NepPosInterop.FreeNepMessage(_handle);
}
