using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Runtime.CompilerServices;
using Brimera.Objects;
using Brimera.TechnicalServices;
using SelvoLio.Views;
using Xunit;

namespace Brimera.Tests.App.Services;

/// <summary>The cash drawer pulse: the drawer's command bytes go to its network ESC/POS printer byte for byte.</summary>
public class CashDrawerPulseTests
{
    private static readonly Type S_Pulse = typeof(ViewModelService).Assembly.GetType("SelvoLio.Services.CashDrawerPulse", true)!;

    [Theory]
    [InlineData("27,112,1,25,250", new byte[] { 0x1B, 0x70, 0x01, 0x19, 0xFA })]
    // One bad token (over 255) discards the list for the default pulse ESC p 0 50 250.
    [InlineData("27,112,300", new byte[] { 0x1B, 0x70, 0x00, 0x32, 0xFA })]
    public async Task The_pulse_reaches_the_drawer_printer_as_its_command_bytes(string commandsInBytes, byte[] expected)
    {
        var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        var received = Task.Run(async () =>
        {
            using var client = await listener.AcceptTcpClientAsync();
            using var buffer = new MemoryStream();
            await client.GetStream().CopyToAsync(buffer);
            return buffer.ToArray();
        });
        // The view-model service as far as the pulse reads it: the app's printer service.
        var viewModelService = (ViewModelService)RuntimeHelpers.GetUninitializedObject(typeof(ViewModelService));
        typeof(ViewModelService).GetField("_PrinterService", BindingFlags.Instance | BindingFlags.NonPublic)!
            .SetValue(viewModelService, new PrinterService());
        var peripheric = new PosComPeripheric { IsTcpIpPeripheric = true, Ip = "127.0.0.1", TcpIpPort = ((IPEndPoint)listener.LocalEndpoint).Port };
        object drawer = Activator.CreateInstance(S_Pulse.GetNestedType("Drawer", BindingFlags.NonPublic)!,
            peripheric, new CashDrawerOptions { CommandsInBytes = commandsInBytes })!;

        var send = (Task<PrintResult>)S_Pulse.GetMethod("SendAsync")!.Invoke(null, [viewModelService, drawer])!;
        PrintResult result = await send.WaitAsync(TimeSpan.FromSeconds(30));
        byte[] bytes = await received.WaitAsync(TimeSpan.FromSeconds(30));
        listener.Stop();

        Assert.Equal(0, result.Code);
        Assert.Equal(expected, bytes);
    }
}
