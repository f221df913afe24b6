/*
 * Checks PrinterService.PrintAsync against a local TcpListener. The ticket should arrive byte for
 * byte in code page 858, a refused connection should give result code 1 with a message, and
 * NullPrinterIP should report success without connecting.
 */
using System.Net;
using System.Net.Sockets;
using System.Text;
using Brimera.TechnicalServices;
using Xunit;

namespace Brimera.Tests.App;

public class PrinterServiceTests
{
    [Fact]
    public async Task PrintAsync_sends_the_ticket_to_the_printer_socket_in_code_page_858()
    {
        // Port 0 lets the system pick a free port, read back from LocalEndpoint.
        var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        int port = ((IPEndPoint)listener.LocalEndpoint).Port;
        // CopyToAsync reads until the sender closes its side, so the received task ends only once
        // PrintAsync has closed the connection.
        var received = Task.Run(async () =>
        {
            using var client = await listener.AcceptTcpClientAsync();
            using var buffer = new MemoryStream();
            await client.GetStream().CopyToAsync(buffer);
            return buffer.ToArray();
        });
        // ESC @ (reset), a total line with the euro sign, GS V 0 (cut).
        string ticket = "\x1B@TOTAL 12,50 €\n\x1DV\0";

        var result = await new PrinterService().PrintAsync("127.0.0.1", port, ticket);
        byte[] bytes = await received;
        listener.Stop();

        Assert.Equal(0, result.Code);
        Assert.Equal(new byte[] { 0x1B, 0x40 }, bytes[..2]);
        Assert.Equal(0xD5, bytes[14]); // the euro sign of code page 858
        Assert.Equal(new byte[] { 0x1D, 0x56, 0x00 }, bytes[^3..]);
        // Same length as the string: one byte for each character, the euro sign included.
        Assert.Equal(ticket.Length, bytes.Length);
    }

    [Fact]
    public async Task PrintAsync_to_a_printer_that_refuses_the_connection_reports_code_1()
    {
        var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        int port = ((IPEndPoint)listener.LocalEndpoint).Port;
        // The listener is stopped right after taking the port, so nothing listens there and the
        // connection is refused.
        listener.Stop();

        var result = await new PrinterService().PrintAsync("127.0.0.1", port, "X");

        Assert.Equal(1, result.Code);
        Assert.False(string.IsNullOrEmpty(result.Message));
    }

    [Fact]
    public async Task PrintAsync_to_the_null_printer_succeeds_without_a_connection()
    {
        var result = await new PrinterService().PrintAsync(PrinterService.NullPrinterIP, 9100, "X");

        Assert.Equal(0, result.Code);
    }
}
