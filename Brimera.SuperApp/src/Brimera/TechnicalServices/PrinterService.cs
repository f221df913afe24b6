/*
 * Sends raw text to a printer, either over a TCP socket or through the Windows print spooler, and
 * reports the outcome as a PrintResult instead of throwing. Code 0 (a default PrintResult) means
 * success. Code 1 means an exception or a spooler failure, with its message. Code 2 means the TCP
 * connect finished without a connection. Network data is encoded as code page 850 and USB data as
 * ISO-8859-1.
 */
using System.Net.Sockets;
using System.Text;

namespace Brimera.TechnicalServices
{
    public class PrinterService : IPrinterService
    {
        /// <summary>
        /// Sentinel address: PrintAsync reports success for it without opening any connection.
        /// </summary>
        public static String NullPrinterIP   { get { return "000.000.000.000"; } }

        public async Task<PrintResult> PrintAsync(string printerIP, int printerPort, string data)
        {
            try
            {
                if (printerIP == NullPrinterIP)
                    return new PrintResult() { Code = 0 };
                using var client = new TcpClient();

                var connectTask = client.ConnectAsync(printerIP, printerPort);
                // Races the connect against a 2-second delay. WhenAny does not rethrow, so a
                // connect that fails fast, such as a refused connection, still wins the race and
                // lands in the Not connected branch with Code 2 rather than Code 1.
                if (await Task.WhenAny(connectTask, Task.Delay(2000)) == connectTask)
                {
                    if (client.Connected)
                    {
                        using var stream = client.GetStream();
                        // Registers the code-pages provider so that GetEncoding(850) resolves.
                        // Characters outside that code page are replaced by the encoding's
                        // fallback character.
                        Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
                        byte[] content = Encoding.GetEncoding(850).GetBytes(data);
                        await stream.WriteAsync(content);
                        return new PrintResult();
                    }
                    else
                        return new PrintResult() { Code = 2, Message = "Not connected" };
                }
                else
                    throw new TimeoutException("Le délai de connexion a expiré.");
            }
            catch (Exception e)
            {
                // Catches the timeout thrown above as well as socket and encoding errors, and
                // returns Code 1 with the exception message.
                return new PrintResult() { Code = 1, Message = e.Message };
            }
        }

        public async Task<PrintResult> PrintUsbAsync(string usbPrinterName, string data)
        {
            try
            {
                Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
                byte[] bytes = Encoding.GetEncoding("iso-8859-1").GetBytes(data);

                // The spooler call blocks, so it runs on the thread pool. An exception inside it
                // is rethrown at this await and reaches the catch below.
                return await Task.Run(() =>
                {
                    // On utilise directement la classe statique.
                    // Comme SendBytesToPrinter retourne un BOOL simple (et pas un code d'erreur), 
                    // on adapte la réponse.
                    bool success = WindowsRawPrinterHelper.SendBytesToPrinter(usbPrinterName, bytes);

                    if (success)
                    {
                        return new PrintResult();
                    }
                    else
                    {
                        return new PrintResult
                        {
                            Code = 1,
                            Message = "Erreur du Spooler d'impression Windows."
                        };
                    }
                });
            }
            catch (Exception e)
            {
                return new PrintResult() { Code = 1, Message = e.Message };
            }
        }


    }
}
