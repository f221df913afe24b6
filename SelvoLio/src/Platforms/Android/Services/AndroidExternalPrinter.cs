using System.Net.Sockets;
using System.Text;
using RenriLia.Kiosk.Services;

namespace SelvoLio.Platforms.Android.Services;

/// <summary>
/// Android-specific implementation of external printer service.
/// Uses network sockets for printing to BPE receipt printers.
/// </summary>
public class AndroidExternalPrinter : IExternalPrinter
{
    // Common BPE printer ports
    private const int BpePort = 9100;
    /// <summary>
    /// Milliseconds, used for the connect wait and for the stream read and write timeouts.
    /// </summary>
    private const int Timeout = 5000;

    /// <inheritdoc />
    public async Task<bool> PopCashDrawerAsync(string printerIp, int drawerPin = 0)
    {
        // Any failure, including a connect timeout, is reported as false rather than thrown.
        try
        {
            // ESC/POS command to open cash drawer
            // Different commands for drawer 1 and 2
            byte[] command = drawerPin == 1
                ? [0x1B, 0x70, 0x01, 0x00, 0xFF]  // Drawer 2
                : [0x1B, 0x70, 0x00, 0x00, 0xFF]; // Drawer 1

            await SendToPrinterAsync(printerIp, command);
            return true;
        }
        catch
        {
            return false;
        }
    }

    /// <inheritdoc />
    public async Task<bool> PrintTextAsync(string printerIp, string text)
    {
        // Text is encoded as ASCII, so characters outside that range are not sent as written.
        try
        {
            // ESC/POS commands
            var data = new List<byte>();
            
            // Initialize printer
            data.AddRange([0x1B, 0x40]);
            
            // Add text
            data.AddRange(Encoding.ASCII.GetBytes(text));
            
            // Line feed and cut
            data.AddRange([0x0A, 0x0A, 0x0A, 0x1D, 0x56, 0x42, 0x00]); // Partial cut

            await SendToPrinterAsync(printerIp, data.ToArray());
            return true;
        }
        catch
        {
            return false;
        }
    }

    private static async Task SendToPrinterAsync(string ip, byte[] data)
    {
        using var client = new TcpClient();
        
        // ConnectAsync takes no timeout here, so it races a delay; on timeout the connect task is
        // left running and the client is disposed on leaving.
        var connectTask = client.ConnectAsync(ip, BpePort);
        if (await Task.WhenAny(connectTask, Task.Delay(Timeout)) != connectTask)
        {
            throw new TimeoutException($"Connection to printer {ip} timed out");
        }

        // Awaited again so a failed connect surfaces its own exception.
        await connectTask;

        using var stream = client.GetStream();
        stream.ReadTimeout = Timeout;
        stream.WriteTimeout = Timeout;
        // The method returns once the bytes are written; no reply from the printer is read.
        await stream.WriteAsync(data);
    }
}
