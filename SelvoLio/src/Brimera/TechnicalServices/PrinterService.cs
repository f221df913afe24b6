using System.Net.Sockets;
using System.Text;

namespace Brimera.TechnicalServices;

public class PrinterService : IPrinterService
{
    public static string NullPrinterIP => "000.000.000.000";

    public async Task<PrintResult> PrintAsync(string printerIP, int printerPort, string data)
    {
        try
        {
            if (printerIP == NullPrinterIP)
            {
                // Virtual Printing
                return new PrintResult() { Code = 0 };
            }
            using (var client = new TcpClient())
            {
                // Only the connect is bounded to 2 seconds. The write below does not use this
                // token.
                using (var connectCts = new CancellationTokenSource(TimeSpan.FromSeconds(2)))
                {
                    try
                    {
                        await client.ConnectAsync(printerIP, printerPort, connectCts.Token);
                    }
                    catch (OperationCanceledException)
                    {
                        // Reaches the caller as Code 1 with this message, through the outer catch.
                        throw new TimeoutException("Le délai de connexion a expiré.");
                    }
                    if (client.Connected)
                    {
                        using (var stream = client.GetStream())
                        {
                            // FIX EURO SYMBOL
                            // Register code page unsupported by default .NET library
                            System.Text.Encoding.RegisterProvider(System.Text.CodePagesEncodingProvider.Instance);

                            // Code page 858 is available only after the provider is registered
                            // above.
                            byte[] content = System.Text.Encoding.GetEncoding(858).GetBytes(data);
                            await stream.WriteAsync(content);
                        }
                        // The default Code of 0 means the bytes were written.
                        return new PrintResult();
                    }
                    else
                    {
                        return new PrintResult() { Code = 2, Message = "Not connected" };
                    }
                }
            }
        }
        catch (Exception ex)
        {
            return new PrintResult() { Code = 1, Message = ex.Message };
        }
    }

    public async Task<PrintResult> PrintUsbAsync(string usbPrinterName, string data)
    {
        try
        {
            // 1. Encodage
            System.Text.Encoding.RegisterProvider(System.Text.CodePagesEncodingProvider.Instance);
            // ISO-8859-1 has no euro sign, so it is replaced with "E" before encoding.
            byte[] content = System.Text.Encoding.GetEncoding("iso-8859-1").GetBytes(data.Replace("€", "E"));

            // 2. On lance l'impression Raw via le helper du Kiosk
            return await Task.Run(() =>
            {
#if WINDOWS
                bool success = WindowsRawPrinterHelper.SendBytesToPrinter(usbPrinterName, content);
#else
                // The raw USB spooler exists only on Windows.
                bool success = false;
#endif

                return success
                    ? new PrintResult() { Code = 0 }
                    : new PrintResult() { Code = 1, Message = "Erreur du Spooler d'impression Windows." };
            });
        }
        catch (Exception ex)
        {
            return new PrintResult() { Code = 1, Message = ex.Message };
        }
    }
}
